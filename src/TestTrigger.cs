/*
 * Logs the name of the other object on each 2D trigger entry or collision this object receives.
 */
using UnityEngine;

public class TestTrigger : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.gameObject.name);
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision.gameObject.name);
    }
}
