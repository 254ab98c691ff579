/*
 * Relays 2D trigger and collision entries to an IReciveCollision found on the configured
 * component's object. It passes its own GameObject along, so one receiver can tell several relays
 * apart. The receiver is looked up once in Start; events that arrive before then, or when no
 * receiver is found, are dropped.
 */
using UnityEngine;

public interface IReciveCollision
{
    void OnTriggerEnter2D(GameObject go, Collider2D collision);
    void OnCollisionEnter2D(GameObject go, Collision2D collison);
}

public class TossCollision : MonoBehaviour
{
    public Component component;
    public IReciveCollision reciveCollision;

    void Start()
    {
        reciveCollision = component.GetComponent<IReciveCollision>();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(reciveCollision == default)
        {
            return;
        }

        reciveCollision.OnTriggerEnter2D(gameObject, collision);
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (reciveCollision == default)
        {
            return;
        }

        reciveCollision.OnCollisionEnter2D(gameObject, collision);
    }
}
