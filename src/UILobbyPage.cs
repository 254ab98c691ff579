/*
 * Base class for lobby pages. Showing activates the page and eases it to the centre over 0.5 s.
 * Hiding eases it 1280 units down and then deactivates it. Running moves are killed first, so a
 * show that interrupts a hide also cancels the pending deactivation.
 */
using UnityEngine;
using DG.Tweening;

public abstract class UILobbyPage : MonoBehaviour
{
    public virtual void OnEnter() { }

    public virtual void SetPosition(Vector2 position) { transform.localPosition = position; }

    public virtual void OnShow()
    {
        gameObject.SetActive(true);
        transform.DOKill();
        transform.DOLocalMove(Vector2.zero, 0.5f).SetEase(Ease.OutCubic);
    }

    public virtual void OnHide()
    {
        transform.DOKill();
        transform.DOLocalMove(Vector2.down * 1280, 0.5f)
            .SetEase(Ease.InCubic)
            .OnComplete(() => {
                gameObject.SetActive(false);
            });
    }
}
