/*
 * Drives a thrown disc through a three-state cycle. None allows a throw. Throwing moves the glow
 * sprite outward along local up. Pulling flies it back to the owner's rotate bone, and then the
 * state returns to None. The root transform and the glow child are reparented at each phase, so
 * the throw path stays fixed while the owner moves. Hide Enter, Update and Leave must run in that
 * order, because Leave restores the brightness saved by Enter. Trigger hits on other units'
 * colliders apply damage on behalf of the owner.
 */
using SpriteGlow;
using System.Collections;
using UnityEngine;

public enum DiscusState
{
    None,
    Throwing,
    Pulling
}

public class Discus : MonoBehaviour, IReciveCollision
{
    public BaseUnit Unit;
    public SpriteGlowEffect SpriteGlow;
    public SpriteRenderer SpriteRenderer;
    public Collider2D collider2D;
    public DiscusState State;

    public Vector3 DiscusSize;
    private float GlowBrightness;

    public void OnEnter(BaseUnit unit)
    {
        Unit = unit;
        State = DiscusState.None;
    }

    public void OnHideEnter()
    {
        collider2D.enabled = false;
        // The current brightness is saved so OnHideLeave can restore it; calling Leave without
        // Enter restores whatever was last saved.
        GlowBrightness = SpriteGlow.GlowBrightness;
        SpriteGlow.GlowBrightness = 0.0f;
    }

    public void OnHideUpdate()
    {
        Color color = SpriteRenderer.color;
        // Alpha oscillates between 0 and 0.5 twice as fast as game time, making the disc blink
        // while hidden.
        color.a = Mathf.PingPong(Time.time * 2, 0.5f);
        SpriteRenderer.color = color;
    }

    public void OnHideLeave()
    {
        SpriteRenderer.color = Color.white;
        SpriteGlow.GlowBrightness = GlowBrightness;
        collider2D.enabled = true;
    }

    public void SetSkin(string skinName)
    {
        SpriteRenderer.sprite = UIManager.Instance.SpriteAtlas.GetSprite(skinName);
    }

    public void SetColor(Color color)
    {
        SpriteGlow.GlowColor = color;
    }

    public void ThrowDiscus()
    {
        ThrowDiscus(GameManager.Instance.DiscusDistance);
    }

    public void ThrowDiscus(float distance)
    {        
        // The coroutine is started by name so that PullDiscus can stop it by name.
        StartCoroutine("CorThrowDiscus", distance);
        State = DiscusState.Throwing;
    }

    IEnumerator CorThrowDiscus(float distance) {
        // Detaching from the unit's hierarchy keeps the thrown disc from turning with the unit.
        transform.parent = Unit.parent;
        while (SpriteGlow.transform.localPosition.y <= distance) {
            // The lerp target is one unit beyond DiscusDistance, so the approach actually crosses
            // the loop's limit. With the default distance D, y passes D while heading to D+1 and
            // the loop ends instead of creeping toward D forever.
            SpriteGlow.transform.localPosition = Vector3.Lerp(SpriteGlow.transform.localPosition, Vector3.up * (GameManager.Instance.DiscusDistance + 1f), Time.deltaTime * GameManager.Instance.DiscusSpeed);
            yield return null;
        }
        PullDiscus();
    }

    public void PullDiscus()
    {
        State = DiscusState.Pulling;

        // Both coroutines are stopped first, so a recall during a throw, or a repeated recall,
        // leaves only one pull running.
        StopCoroutine("CorThrowDiscus");
        StopCoroutine("CorPullDiscus");

        StartCoroutine("CorPullDiscus");
    }

    IEnumerator CorPullDiscus() {
        // The glow is detached before the root snaps back to the bone, so the sprite stays where
        // it is in the world and then flies home.
        SpriteGlow.transform.parent = transform.parent;
        Util.TransformIdentityLocal(Unit.rotateBone, transform, new Vector3(0f,0.33f,0f));
        // The homing speed is four times the throw speed, and the loop stops within 0.3 units of
        // the root.
        while (Vector2.Distance(transform.position, SpriteGlow.transform.position) > 0.3f) {
            Vector2 direction = (transform.position - SpriteGlow.transform.position).normalized;
            SpriteGlow.transform.Translate(direction * Time.deltaTime * GameManager.Instance.DiscusSpeed * 4.0f, Space.World);
            yield return null;
        }
        // Reattaching with DiscusSize keeps the disc at any size set by RenewalDiscusSize during
        // the flight.
        Util.TransformIdentityLocal(transform, SpriteGlow.transform, Vector3.zero, Quaternion.identity, DiscusSize);
        State =DiscusState.None;
    }

    public void ResetDiscus()
    {
        Util.TransformIdentityLocal(Unit.rotateBone, transform, new Vector3(0f, 0.33f, 0f));
        Util.TransformIdentityLocal(transform, SpriteGlow.transform, Vector3.zero, Quaternion.identity, DiscusSize);
    }

    public bool CanThrow()
    {
        return State == DiscusState.None;
    }

    public void RenewalDiscusSize(int score)
    {
        // The size grows linearly with score and is clamped. For example, with ratio 0.1, min 1
        // and max 3, score 15 gives a scale of 1.5 and score 50 gives 3.
        DiscusSize = Vector3.one * Mathf.Clamp(score * GameManager.Instance.DiscusSizeRatio, 
            GameManager.Instance.MinimumDiscusSize, GameManager.Instance.MaximumDiscusSize);
        SpriteGlow.transform.localScale = DiscusSize;
    }

    public void OnTriggerEnter2D(GameObject tossGameObject, Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Unit"))
        {
            if (Unit == null || collision == null || collision.gameObject == null) return;
            if (Unit.gameObject == collision.gameObject) return;
            BaseUnit enemy = collision.GetComponent<BaseUnit>();
            if (enemy == null) return;

            // The owner's target is cleared before damage is applied, and the layer of the object
            // that reported the hit is passed along.
            Unit.TargetTransform = null;
            enemy.OnDamage(Unit, tossGameObject.layer);
        }
    }

    public void OnCollisionEnter2D(GameObject tossGameObject, Collision2D collision)
    {
    }


}
