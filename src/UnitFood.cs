/*
 * Food pickup run by BaseUnit's state callbacks. It idles, drifts outward when spawned with a push
 * direction, and glides toward a unit once touched by a follow collider. When touched by a unit,
 * it adds FoodScore to that unit and returns to the pool. While drifting or following it sits on
 * Ignore Raycast, and it returns to the Food layer afterwards.
 */
using UnityEngine;

public class UnitFood : BaseUnit
{
	public override eTeamType TeamType { get { return eTeamType.Food; } }
	
	private bool isGameEnd;
	private bool isPause;

	private Vector2 forceDirection;
	private Vector2 forcePosition;

	public Color[] Colors = new Color[4];

	protected override void Start()
	{
		base.Start();
	}

	public void OnDestroy()
	{
	}

	void GameManager_onGameEnd()
	{
		isGameEnd = true;
		SetState(StateID.Dead);
	}
	
	void GameManager_onPlay()
	{
		isPause = false;
	}

	void GameManager_onPause()
	{
		isPause = true;
	}

	#region OnEnter
	public override void OnEnter()
	{
		base.OnEnter();
		forceDirection = Vector2.zero;
		// Enters with no push, so the food stays idle where it spawned.
		OnEnter(Vector2.zero);
	}
	public void OnEnter(Vector2 direction)
	{
		base.OnEnter();
		
		gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		SetState(StateID.Idle);
		forceDirection = direction;
		forcePosition = Vector2.zero;
		// Picks a random tint from Colors; the layer ends on Food so the new piece can be
		// collected.
		spriteRenderer.color = Colors[Random.Range(0, Colors.Length)];
		gameObject.layer = LayerMask.NameToLayer("Food");
	}
	#endregion OnEnter

	#region OnDamage
	public override void OnDamage(BaseUnit unit, int targetlayer)
	{
		if (CurrentStateID() == StateID.Dead || 
		    CurrentStateID() == StateID.Die)
		{
			return;	
		}

		// Food that is still being pushed out cannot be taken.
		if(forceDirection != Vector2.zero) return;

		if (targetlayer == LayerMask.NameToLayer("FollowColider")) {
			SetState(StateID.Follow);
			this.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			unit.TargetTransform = null;
		} else if (targetlayer == LayerMask.NameToLayer("Unit") || targetlayer == LayerMask.NameToLayer("UnitHide")){
			unit.CurScore += GameManager.Instance.FoodScore;
			SetState(StateID.Dead);
		}
	}
	#endregion OnDamage

	#region Idle
	public override void OnIdleEnter()
	{
		this.TargetTransform = null;
	}

	public override void OnIdleUpdate()
	{
		if (this.forceDirection != Vector2.zero) {
			this.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			SetState(StateID.Move);
		}
	}

	public override void OnIdleLeave()
	{
	}
	#endregion Idle

	#region Move
	public override void OnMoveEnter()
	{
		// Measures the push angle counterclockwise from the right axis in 0..360, so (0,-1) gives
		// 270, then spreads it by up to 40 degrees either way; the stop point lies 1.5 to 2 units
		// out.
		float angle = Vector3.Angle(this.forceDirection, Vector3.right);
		if (Vector3.Cross(this.forceDirection, Vector3.right).z > 0)
			angle = 360 - angle;
		angle += Random.Range(-40f, 40f);
		Vector2 normalVector = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad),Mathf.Sin(angle * Mathf.Deg2Rad)).normalized;
		forcePosition = (Vector2)position + normalVector * Random.Range(1.5f,2f);
	}

	public override void OnMoveUpdate()
	{
		// Covers a share of the remaining gap each frame and switches to Idle once within 0.1 of
		// the point.
		position = Vector2.Lerp(position, forcePosition, Time.deltaTime * 5f);
		if(Vector2.Distance(position, forcePosition) <= 0.1f)
			SetState(StateID.Idle);
	}

	public override void OnMoveLeave()
	{
		// Clearing the push keeps Idle from starting another drift.
		forceDirection = Vector2.zero;
		this.gameObject.layer = LayerMask.NameToLayer("Food");
	}
	#endregion Move

	#region Follow
	private float StartTime;
	private float JourneyLength;
	public override void OnFollowEnter()
	{
		this.StartTime = Time.time;
		this.JourneyLength = Vector3.Distance(transform.position, TargetTransform.position);
	}

	public override void OnFollowUpdate()
	{
		if(this.TargetTransform == null)
		{
			SetState(StateID.Idle);
			return;
		}
		
		// Elapsed seconds divided by the starting distance, so with a distance of 2 the lerp
		// factor is 0.5 after one second. Because each lerp starts from the current position, the
		// food closes in faster than one unit per second and lands on the target once the factor
		// reaches 1.
		float distCovered = (Time.time - this.StartTime) * 1f;
		float fracJourney = distCovered / this.JourneyLength;
		this.position = Vector3.Lerp(
			transform.position, 
			this.TargetTransform.position, 
			fracJourney
			);
	}

	public override void OnFollowLeave()
	{
		this.gameObject.layer = LayerMask.NameToLayer("Food");
	}
	#endregion Follow

	#region Dead
	public override void OnDeadEnter()
	{
		TargetTransform = null;
		this.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		SpawnManager.Instance.FoodPool.Despawn(cachedGameObject);
	}
	public override void OnDeadUpdate()
	{
	}
	public override void OnDeadLeave()
	{
	}
	#endregion Dead

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}
}
