/*
 * AI opponent built on BaseUnit's state machine. It seeks the nearest food or unit, throws its
 * discus at a unit in range, and runs from a unit that comes too close. When hit, it gives score
 * and a kill to the shooter, asks StageManager for food pushed away from the shooter, and returns
 * to the pool. Each spawn picks a random difficulty that sets aim spread and attack delay. Hide
 * makes it blink on the UnitHide layer for three seconds while chasing only food.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UnitMonster : BaseUnit
{ 
	public override eTeamType TeamType { get { return eTeamType.Monster; } }

	public eDifficulty DifficultyType;
	
    public override bool IsBooster { get { return CurBoosterGauge > 0.1f && CurrentStateID() == StateID.Escape; } } 
	
	private bool isGameEnd;
	private bool isPause;

	/// <summary>
	/// Where the last killer stood, so that food scatters away from that point on death.
	/// </summary>
	private Vector3 shooterPosition;

	private float GlowBrightness;
	private int OutlineWidth;

	private float curframe;
	private float frame = 30;

	private BaseUnit targetUnit;
	private float attackDelayMin;
	private float attackDelayMax;
	private float attackAngle;
	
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
		Discus.OnEnter(this);

		this.CurScore = 0;
		this.Kill = 0;
		SetColor();
		SetSubArrowActive(false);
		// Integer Random.Range excludes 3, so each spawn gets 0, 1 or 2 as its difficulty.
		this.DifficultyType = (eDifficulty)Random.Range(0, 3);
		CurBoosterGauge = 1f;
		base.OnEnter();
	}
	#endregion OnEnter

	public void ResetTarget()
	{
		TargetTransform = null;
		targetUnit = null;
	}

	#region OnDamage
	public override void OnDamage(BaseUnit shooter, int targetLayer)
	{
		// A monster already dead or dying, or with that change pending, is not killed again.
		if (CurrentStateID() == StateID.Dead || 
		    CurrentStateID() == StateID.Die ||
		    FSM.NextStateID == StateID.Dead || FSM.NextStateID == StateID.Die)
		{
			return;	
		}
		shooter.Discus.PullDiscus();
		if (shooter.TeamType == eTeamType.Monster)
		{
			// Integer shares of the victim's score: a monster shooter gets a sixth and any other
			// shooter a quarter, so a score of 250 gives 41 or 62.
			shooter.CurScore += this.CurScore / 6;
		}
		else
		{
			shooter.CurScore += this.CurScore / 4;
		}

		shooter.Kill += 1;

		shooterPosition = shooter.position;
		SetState(StateID.Dead);
	}
	#endregion OnDamage

	#region Hide
	public override void OnHideEnter()
	{
		this.trail.emitting = false;
		// Hidden monsters move to UnitHide with no trail, glow set to 1 and no outline; the old
		// values are saved for OnHideLeave.
		cachedGameObject.layer = LayerMask.NameToLayer("UnitHide");
		this.GlowBrightness = this.spriteEffect.GlowBrightness;
		this.OutlineWidth = this.spriteEffect.OutlineWidth;
		this.spriteEffect.GlowBrightness = 1f;
		this.spriteEffect.OutlineWidth = 0;

		Discus.OnHideEnter();
	}

	public override void OnHideUpdate()
	{
		// Hide ends in Idle once IsPassTime reports three seconds since the state was entered.
		if (Util.IsPassTime(GetCurrentStateEnterTime(), 3))
		{
			SetState(StateID.Idle);
			return;
		}

		this.MoveMonster("Food");
		
		Color colorAlpha = spriteRenderer.color;
		// Alpha swings between 0 and 0.5, completing a full cycle every half second.
		colorAlpha.a = Mathf.PingPong(Time.time * 2f, 0.5f);
		spriteRenderer.color = colorAlpha;

		Discus.OnHideUpdate();
	}

	public override void OnHideLeave()
	{
		this.trail.emitting = true;
		this.trail.time = .5f;
		this.trail.minVertexDistance = .1f;
		this.spriteRenderer.color = Color.white;
		this.spriteEffect.GlowBrightness = this.GlowBrightness;
		this.spriteEffect.OutlineWidth = this.OutlineWidth;

		Discus.OnHideLeave();

		cachedGameObject.layer = LayerMask.NameToLayer("Unit");
	}
	#endregion Hide

	#region Idle
	public override void OnIdleEnter()
	{
	}

	public override void OnIdleUpdate()
	{
		SetState(StateID.Move);
	}

	public override void OnIdleLeave()
	{
	}
	#endregion Idle

	#region Move
	public override void OnMoveEnter()
	{
		this.curframe = 0;
	}

	public override void OnMoveUpdate()
	{

		// The check sees the value before the increment, so the cached target is dropped every 31
		// updates, counted in frames rather than time.
		if (curframe++ >= frame)
		{
			curframe = 0;
			this.TargetTransform = null;
			this.targetUnit = null;
		}
		
		this.MoveMonster("Food","Unit");

		if (this.TargetTransform == null) return;
		if (this.targetUnit == null)
			this.targetUnit = this.TargetTransform.GetComponent<BaseUnit>();
		
		if (this.targetUnit == null) return;
		
		float distance = Vector3.Distance(this.TargetTransform.position, this.position);
		// With a target discus width of 0.5 and DiscusDistance 5, the monster flees below 1.5 and
		// attacks below 5.5, but only if its own discus is idle.
		if (distance < this.targetUnit.Discus.DiscusSize.x + 1f)
		{
			this.SetState(StateID.Escape);
		}
		else if (distance < GameManager.Instance.DiscusDistance + this.targetUnit.Discus.DiscusSize.x &&
		         this.Discus.State == DiscusState.None)
		{
			this.SetState(StateID.Attack);
		}
	}
	

	public override void OnMoveLeave()
	{
	}
	#endregion Move

	#region Attack
	public override void OnAttackEnter()
	{
		// The aim angle is the current heading measured from up in 0..360, plus a random spread
		// and a delay range set by difficulty.
		Vector2 dir = this.velocity.normalized;
		this.attackAngle = Vector3.Angle(dir, Vector3.up);
		if (Vector3.Cross(dir, Vector3.up).z > 0) this.attackAngle = 360 - this.attackAngle;

		switch (this.DifficultyType)
		{
			case eDifficulty.Easy:
				this.attackAngle += Random.Range(-GameManager.Instance.AngleDiffEasy, GameManager.Instance.AngleDiffEasy);
				this.attackDelayMin = GameManager.Instance.AttackDelayMinEasy;
				this.attackDelayMax = GameManager.Instance.AttackDelayMaxEasy;
				break;
			case eDifficulty.Normal:
				this.attackAngle += Random.Range(-GameManager.Instance.AngleDiffNormal, GameManager.Instance.AngleDiffNormal);
				this.attackDelayMin = GameManager.Instance.AttackDelayMinNormal;
				this.attackDelayMax = GameManager.Instance.AttackDelayMaxNormal;
				break;
			case eDifficulty.Hard:
				this.attackAngle += Random.Range(-GameManager.Instance.AngleDiffHard, GameManager.Instance.AngleDiffHard);
				this.attackDelayMin = GameManager.Instance.AttackDelayMinHard;
				this.attackDelayMax = GameManager.Instance.AttackDelayMaxHard;
				this.Rotate(true);
				break;
		}
	}

	public override void OnAttackUpdate()
	{
		// The wait bound is drawn again every frame, so the throw comes at a varying point between
		// the minimum and maximum delay; until then the monster turns toward the aim angle.
		if (Util.IsPassTime(GetCurrentStateEnterTime(), Random.Range(this.attackDelayMin, this.attackDelayMax)) == false)
		{
			this.Rotate(this.attackAngle);
			return;
		}

		// Throws once, over a random distance from 2.2 up to DiscusDistance.
		if (this.Discus.State == DiscusState.None) 
			this.Discus.ThrowDiscus(Random.Range(2.2f, GameManager.Instance.DiscusDistance));

		if (this.Discus.State == DiscusState.Throwing)
		{
			// While the discus flies, a circle cast along the heading looks for units other than
			// this one; if it finds none, the discus is pulled back.
			RaycastHit2D[] hits = Physics2D.CircleCastAll(this.Discus.transform.position, 
				this.Discus.DiscusSize.x * 2 + GameManager.Instance.MaximumDiscusSize, 
				this.velocity.normalized, 
				GameManager.Instance.DiscusDistance + this.Discus.DiscusSize.x, LayerMask.GetMask("Unit"));

			Transform unitTrans = null;
			for (int i = 0; i < hits.Length; i++)
			{
				if (hits[i].transform == this.cachedTransform) continue;
				unitTrans = hits[i].transform;
			}

			if (unitTrans == null)
				this.Discus.PullDiscus();
		}

		// Returns to Move once the discus is idle or returning; otherwise the attack continues
		// next frame.
		if (this.Discus.State == DiscusState.None || this.Discus.State == DiscusState.Pulling)
		{
			this.SetState(StateID.Move);
			return;
		}
	}

	public override void OnAttackLeave()
	{
		TargetTransform = null;
		targetUnit = null;
	}
	
	#endregion Attack

	#region Dead
	public override void OnDeadEnter()
	{
		Discus.ResetDiscus();
		
		this.trail.emitting = false;
		this.trail.minVertexDistance = 0;
		trail.time = 0;
		
		StageManager.Instance.UnitList.Remove(this);
		SpawnManager.Instance.MonsterPool.Despawn(cachedGameObject);
		
		// One food per 100 score, capped at 20, and 1 or 2 below 100 score: a score of 450 drops 4
		// and a score of 3000 drops 20.
		int foodCount = Mathf.Clamp(this.CurScore / 100, 0, 20);
		if (foodCount <= 0) foodCount = Random.Range(1, 3);
		Vector2 direction = (position - shooterPosition).normalized;
		StageManager.Instance.CmdGenerateForceFood(position, direction, foodCount);
	}
	public override void OnDeadUpdate()
	{
	}
	public override void OnDeadLeave()
	{
	}
	#endregion Dead

	#region Animation
	public override void OnAnimationEnter()
	{
	}
	#endregion Animation

	#region SubFunc

	/// <summary>
	/// 몬스터의 이동 함수
	/// </summary>
	/// <param name="targetLayerNames">타겟레이어 </param>
	public void MoveMonster(params string[] targetLayerNames)
	{
		if (Discus.State == DiscusState.Throwing) return;
		if (this.TargetTransform == null)
		{
			// Without a target, units on the given layers within radius 10 are gathered and
			// StageManager picks the nearest.
			RaycastHit2D[] targets = Physics2D.CircleCastAll(transform.position, 10, Vector2.zero, 0, LayerMask.GetMask(targetLayerNames));
			this.TargetTransform = StageManager.Instance.GetNearestUnit(this, targets);
		}

		if(this.TargetTransform == null) return;
		
		Vector3 dir = (this.TargetTransform.position - this.position).normalized;
		
		this.Move(dir);
	}

	public override void OnEscapeEnter()
	{
	}

	public override void OnEscapeUpdate()
	{
		if (this.TargetTransform == null)
		{
			SetState(StateID.Move);
			return;
		}

		if (targetUnit == null)
			this.targetUnit = this.TargetTransform.GetComponent<BaseUnit>();
		
		if (this.targetUnit == null) return;

		this.Move((this.position - this.TargetTransform.position).normalized);
		
		// Flees until it is farther than the target's discus width plus 4 (4.5 for a width of
		// 0.5), then drops the target so the next update returns to Move.
		if (Vector3.Distance(position, this.TargetTransform.position) > this.targetUnit.Discus.DiscusSize.x + 4f)
		{
			TargetTransform = null;
			this.targetUnit = null;
		}
	}

	public override void OnEscapeLeave()
	{
	}

	/// <summary>
	/// 몬스터의 이동함수
	/// </summary>
	public void Move(Vector2 direction)
	{
		// Velocity holds this frame's step, speed times deltaTime, which attack aiming and the
		// circle cast later read; the new position is clamped to the stage bounds.
		this.velocity = direction * Time.deltaTime * currentSpeed;
		Vector3 newPos = this.transform.position + this.velocity;
		newPos.x = Mathf.Clamp(newPos.x, StageManager.Instance.posMinX, StageManager.Instance.posMaxX);
		newPos.y = Mathf.Clamp(newPos.y, StageManager.Instance.posMinY, StageManager.Instance.posMaxY);
		this.transform.position = newPos;
		
		this.Rotate(direction);
	}

	public void Rotate(bool isForce = false)
	{
		Rotate(velocity.normalized);
	}

	public void Rotate(Vector2 direction, bool isForce = false)
	{
		// Measures the angle from up so that right gives 270 and left gives 90, matching a z
		// rotation; the stored angle eases toward it through LerpAngle, which takes the short way
		// around.
		float angle = Vector3.Angle(direction, Vector3.up);
		if (Vector3.Cross(direction, Vector3.up).z > 0)
			angle = 360 - angle;

		if (!isForce)
		{
			this.angle = Mathf.LerpAngle(this.angle, angle, Time.deltaTime * 5f);
		}
		rotateBone.localRotation = Quaternion.Euler(0, 0, this.angle);
	}

	public void Rotate(float angle, bool isForce = false)
	{
		if (!isForce)
		{
			this.angle = Mathf.LerpAngle(this.angle, angle, Time.deltaTime * 5f);
		}
		rotateBone.localRotation = Quaternion.Euler(0, 0, this.angle);
	}
	#endregion SubFunc

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}
}
