/*
 * Drives a single food pickup: its colour, its homing flight toward a unit, being eaten, and a
 * short scatter when knocked away. OnFollow is the entry point from collisions. A hit on the
 * follow collider starts CorMoveFollow, and a hit on the unit body credits the score and despawns
 * the food into the pool. Both movement coroutines are started and stopped by name. Each one
 * switches the GameObject's layer while it runs and sets it back to Food at the end, which
 * controls what the food can collide with.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer;
    
    private BaseUnit targetUnit;

    private Vector3 forceDirection;

    /// <summary>
    /// Resets the food: clears the target and picks a random colour. The int overload of
    /// Random.Range excludes its upper bound, so every array index can come up. Any coroutine still
    /// running from an earlier use is stopped.
    /// </summary>
    public void OnEnter()
    {
        targetUnit = null;

        gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        SpriteRenderer.color = GameManager.Instance.ColorData.FoodColorDatas[Random.Range(0, GameManager.Instance.ColorData.FoodColorDatas.Length)];
        StopCoroutine("CorMoveFollow");
        StopCoroutine("CorMoveForce");
        gameObject.layer = LayerMask.NameToLayer("Food");
    }

    /// <summary>
    /// Does nothing for a layer other than the three checked, and ignores dead units.
    /// </summary>
    public void OnFollow(BaseUnit unit, int targetlayer)
    {
        if (unit.CurrentStateID() == StateID.Dead)
        {
            targetUnit = null;
            return;
        }

        if(targetlayer == LayerMask.NameToLayer("FollowColider"))
        {
            targetUnit = unit;
            unit.TargetTransform = null;
            // Stopping before starting keeps a second homing coroutine from running alongside the
            // first when the follow collider is hit again.
            StopCoroutine("CorMoveFollow");
            StartCoroutine("CorMoveFollow");
        }
        else if (targetlayer == LayerMask.NameToLayer("Unit") || targetlayer == LayerMask.NameToLayer("UnitHide"))
        {
            targetUnit = null;
            StopCoroutine("CorMoveFollow");

            // Taken off the Food layer so further collisions no longer count it while it is being
            // removed.
            gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

            unit.CurScore += GameManager.Instance.FoodScore;

            StageManager.Instance.FoodList.Remove(this);
            SpawnManager.Instance.FoodPool.Despawn(gameObject);
        }
    }

    public IEnumerator CorMoveFollow()
    {
        float StartTime = Time.time;
        // fracJourney is the elapsed seconds divided by this starting distance, and each frame
        // closes that fraction of the remaining gap. Example: a start 4 units away gives 0.5 after
        // 2 s, and from 4 s on the fraction reaches 1 and Lerp snaps onto the unit.
        float JourneyLength = Vector3.Distance(transform.position, targetUnit.position);
        gameObject.layer = LayerMask.NameToLayer("FoodFollow");

        while (targetUnit != null)
        {
            if (targetUnit.IsDead)
            {
                targetUnit = null;
                break;
            }

            // A unit at the origin is treated as gone and the homing stops.
            if (targetUnit.position == Vector3.zero)
            {
                targetUnit = null;
                break;
            }

            float distCovered = Time.time - StartTime;
            float fracJourney = distCovered / JourneyLength;

            transform.position = Vector3.Lerp(transform.position, targetUnit.position, fracJourney);
            yield return null;
        }
        gameObject.layer = LayerMask.NameToLayer("Food");
    }

    public void MoveForce(Vector3 direction)
    {
        forceDirection = direction;
        StartCoroutine("CorMoveForce");
    }

    public IEnumerator CorMoveForce()
    {
        gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

        // Vector3.Angle returns only 0 to 180. The cross product's z equals minus the direction's
        // y, so a downward direction is mirrored to 360 minus the angle. Example: (0,-1) gives 90,
        // z is 1, and the angle becomes 270, which maps back to (0,-1).
        float angle = Vector3.Angle(forceDirection, Vector3.right);
        Vector3 cross = Vector3.Cross(forceDirection, Vector3.right);

        if (cross.z > 0)
        {
            angle = 360 - angle;
        }

        // Scatters the push by up to 40 degrees either way.
        angle += Random.Range(-40f, 40f);

        forceDirection = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)).normalized;
        
        float curTime = Time.time;

        // The target is 1.5 to 2 units away and clamped inside the stage bounds.
        Vector3 targetPosition = transform.position + forceDirection * Random.Range(1.5f, 2f);
        targetPosition.x = Mathf.Clamp(targetPosition.x, StageManager.Instance.posMinX, StageManager.Instance.posMaxX);
        targetPosition.y = Mathf.Clamp(targetPosition.y, StageManager.Instance.posMinY, StageManager.Instance.posMaxY);

        // Eases toward the target by deltaTime*5 of the gap per frame, and ends within 0.1 units
        // or once Util.IsPassTime(curTime, 1f) returns true.
        while (!Util.IsPassTime(curTime, 1f))
        {
            transform.position = Vector2.Lerp(transform.position, targetPosition, Time.deltaTime * 5);
            if (Vector2.Distance(transform.position, targetPosition) <= 0.1f)
                break;
            yield return null;
        }
        gameObject.layer = LayerMask.NameToLayer("Food");
    }
}
