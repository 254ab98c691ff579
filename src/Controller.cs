/*
 * Turns pointer input into a virtual joystick: the press point is the stick origin, and drags
 * update a unit Direction plus the on-screen stick through the UI manager. Release zeroes the
 * direction. Separate button handlers toggle a booster flag and either throw the character's disc
 * or recall it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Controller : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public Vector2 StartPoint;
    public Vector2 CurrentPoint;
    public Vector2 Direction;
    private bool isBooster = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        StartPoint = eventData.position;
        UIManager.Instance.Stage.ShowController(StartPoint);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Direction = Vector2.zero;
        UIManager.Instance.Stage.HideController();
    }

    public void OnDrag(PointerEventData eventData)
    {
        CurrentPoint = eventData.position;
        // Normalizing makes Direction either length 1 or zero, so IsMove only reads false after
        // release or when the drag returns exactly to the start point.
        Direction = (CurrentPoint - StartPoint).normalized;
        UIManager.Instance.Stage.MoveStickController(StartPoint, CurrentPoint - StartPoint);
    }

    public bool IsMove()
    {
        return Direction.magnitude >= 0.01f;
    }

    public void OnBoosterSelect()
    {
        isBooster = true;
    }

    public void OnBoosterDeselect()
    {
        isBooster = false;
    }

    public bool IsBooster()
    {
        return isBooster;
    }

    public void OnThrowDiscus()
    {
        // CanThrow is true when the disc is idle, in state None.
        if(StageManager.Instance.Character.Discus.CanThrow())
        {
            StageManager.Instance.Character.SetState(StateID.Attack);
        }
        else
        {
            // Pressing again while the disc is out recalls it early instead of queuing another
            // throw.
            StageManager.Instance.Character.Discus.PullDiscus();
        }
    }

    public void OnDisable()
    {
        OnBoosterDeselect();
        // OnPointerUp ignores its argument, so passing null here is enough to clear the direction
        // and hide the stick when disabled.
        OnPointerUp(null);
    }
}
