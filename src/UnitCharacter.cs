/*
 * Player-controlled unit: it reads movement and booster input from the stage UI controller, moves
 * and rotates within the stage bounds, and mirrors booster gauge and score changes into the UI,
 * camera and ranking. After OnEnter it blinks in Hide, then goes to Idle, and switches to Move
 * while input is present. A hit from another unit records the attacker's position and queues Dead,
 * whose entry scatters food away from the attacker and ends the match.
 */
using UnityEngine;

/* 기본적으로 플레이어 캐릭터 입니다.
*/
public class UnitCharacter : BaseUnit
{
	public GameObject upgradeParts;
	public CameraEffect cameraEffect;

	private bool isPause = false;

	// 이전 위치.
	private Vector3 prevPosition = Vector3.zero;
	private Vector3 shooterPosition;

	private float GlowBrightness;
	private int OutlineWidth;


	public override eTeamType TeamType { get { return eTeamType.Character; } }

	/// <summary>
	/// Boosting needs more than 0.1 gauge as well as booster input, so the drain in currentSpeed
	/// stops once the gauge falls to about 0.1.
	/// </summary>
	public override bool IsBooster { get { return CurBoosterGauge > 0.1f && UIManager.Instance.Stage.Controller.IsBooster(); } }

	public override float CurBoosterGauge
	{
		get
		{
			return curBoosterGauge;
		}
		set
		{
			curBoosterGauge = value;

			UIManager.Instance.Stage.SetSliderBoosterGauge(curBoosterGauge);
		}
	}

	public override int CurScore
	{
		get
		{
			return curScore;
		}
		set
		{
			curScore = value;
			Discus.RenewalDiscusSize(curScore);
			cameraEffect.RenewalCameraFOV(curScore);
			StageManager.Instance.OnRenewalUnitRank();
		}
	}



	protected override void Start()
	{
		base.Start();
	}

	void OnDestroy()
	{
	}

	void GameManager_onPlay()
	{
		isPause = false;
	}

	void GameManager_onPause()
	{
		isPause = true;
	}



	public override void OnEnter()
	{
		Discus.OnEnter(this);
		Kill = 0;

		SetColor();
		SetSubArrowActive(false);

		CurBoosterGauge = 1;
		// FSM
		base.OnEnter();
	}

	// swallow
	public override void OnDamage(BaseUnit shooter, int targetLayer)
	{
		// Already dead or dying, or with that change pending: no second kill.
		if (CurrentStateID() == StateID.Dead || CurrentStateID() == StateID.Die ||
			FSM.NextStateID == StateID.Dead || FSM.NextStateID == StateID.Die)
		{
			return;
		}
		shooter.Discus.PullDiscus();

		// The attacker gains a quarter of this unit's score by integer division, e.g. 250 / 4 =
		// 62; this unit's own score is left unchanged.
		shooter.CurScore += CurScore / 4;
		shooter.Kill++;

		// Stored for OnDeadEnter to aim the scattered food. Dead is only queued and is entered on
		// the next FSM tick.
		shooterPosition = shooter.position;
		SetState(StateID.Dead);
	}

	protected override bool Update()
	{
		base.Update();

		if (CurrentStateID() == StateID.Dead || CurrentStateID() == StateID.Die)
		{
			return true;
		}

		return true;
	}

	// animation
	public override void OnHideEnter()
	{		
		trail.emitting = false;

		this.cachedGameObject.layer = LayerMask.NameToLayer("UnitHide");
		GlowBrightness = spriteEffect.GlowBrightness;
		OutlineWidth = spriteEffect.OutlineWidth;

		spriteEffect.GlowBrightness = 1f;
		spriteEffect.OutlineWidth = 0;

		Discus.OnHideEnter();
	}

	public override void OnHideUpdate()
	{
		// When Util.IsPassTime returns true for the entry time and 3 seconds, Idle is queued. The
		// switch happens after this hook returns, within the same FSM tick.
		if (Util.IsPassTime(GetCurrentStateEnterTime(), 3f))
		{
			SetState(StateID.Idle);
			return;
		}
		if (UIManager.Instance.Stage.Controller.IsMove())
		{
			MoveCharacter();
		}

		var c = spriteRenderer.color;
		// Alpha ping-pongs between 0 and 0.5, rising for 0.25 s and falling for 0.25 s. It never
		// reaches full opacity until OnHideLeave resets the color to white.
		c.a = Mathf.PingPong(Time.time * 2, 0.5f);
		spriteRenderer.color = c;

		Discus.OnHideUpdate();

	}

	public override void OnHideLeave()
	{
		trail.emitting = true;
		trail.time = 0.5f;
		trail.minVertexDistance = 0.1f;
		spriteRenderer.color = Color.white;

		spriteEffect.GlowBrightness = GlowBrightness;
		spriteEffect.OutlineWidth = OutlineWidth;

		Discus.OnHideLeave();

		this.cachedGameObject.layer = LayerMask.NameToLayer("Unit");
	}

	public override void OnIdleEnter()
	{
	}
	public override void OnIdleUpdate()
	{
		if (Discus.State == DiscusState.Throwing) return;

		if (UIManager.Instance.Stage.Controller.IsMove())
		{
			SetState(StateID.Move);
		}
	}
	public override void OnIdleLeave()
	{
	}

	// move
	public override void OnMoveEnter()
	{
	}

	public override void OnMoveUpdate()
	{
		if (!UIManager.Instance.Stage.Controller.IsMove() || Discus.State == DiscusState.Throwing)
		{
			SetState(StateID.Idle);
			return;
		}
		MoveCharacter();
	}
	public override void OnMoveLeave()
	{
	}

	public void MoveCharacter()
	{
		// Reads currentSpeed once, which also drains the booster gauge while boosting, then clamps
		// the result to the stage bounds.
		var nextPosition = transform.position + (Vector3)UIManager.Instance.Stage.Controller.Direction * Time.deltaTime * currentSpeed;
		nextPosition.x = Mathf.Clamp(nextPosition.x, StageManager.Instance.posMinX, StageManager.Instance.posMaxX);
		nextPosition.y = Mathf.Clamp(nextPosition.y, StageManager.Instance.posMinY, StageManager.Instance.posMaxY);

		transform.position = nextPosition;

		// Vector3.Angle gives 0 to 180 degrees from up, and a positive cross-product z mirrors it.
		// For example, direction (1, 0) gives 90 and then 360 − 90 = 270, while (-1, 0) stays at
		// 90, a counterclockwise angle from up.
		float degree = Vector3.Angle(UIManager.Instance.Stage.Controller.Direction, Vector3.up);
		if (Vector3.Cross(UIManager.Instance.Stage.Controller.Direction, Vector3.up).z > 0)
			degree = 360f - degree;

		rotateBone.localRotation = Quaternion.Euler(0f, 0f, degree);
	}

	// attack
	public override void OnAttackEnter()
	{
		Discus.ThrowDiscus();
		UIManager.Instance.Stage.SetDiscusSprite("pull");
		SoundManager.Instance.OnPlayOneShot("Discus");
	}
	public override void OnAttackUpdate()
	{
		if (Discus.State != DiscusState.Throwing)
		{
			SetState(StateID.Idle);
		}
	}
	public override void OnAttackLeave()
	{
		UIManager.Instance.Stage.SetDiscusSprite("iconmonstr-crosshair");
	}

	// state
	public override void OnDeadEnter()
	{
		SoundManager.Instance.OnPlayOneShot("Dead");

		Discus.ResetDiscus();
		trail.emitting = false;
		trail.minVertexDistance = 0;
		trail.time = 0;
		// 리스트에서 삭제
		StageManager.Instance.UnitList.Remove(this);

		// event end
		GameManager.Instance.OnEnd();		// 경기 종료

		// One food per 100 points, capped at 20, e.g. 750 → 7 and 5000 → 20. Below 100 points,
		// Random.Range with int bounds gives 1 or 2.
		int ForceFoodCount = Mathf.Clamp(CurScore / 100, 0, 20);
		if (ForceFoodCount <= 0) ForceFoodCount = Random.Range(1, 3);

		// Points from the attacker's recorded position to this unit. If Dead was entered without
		// OnDamage, shooterPosition keeps its last value, which starts at zero.
		Vector2 dir = (this.position - shooterPosition).normalized;

		StageManager.Instance.CmdGenerateForceFood(position, dir, ForceFoodCount);
	}

	public override void OnDeadUpdate()
	{
	}

	public override void OnDeadLeave()
	{
	}

	public override void OnDieEnter()
	{
	}

	public override void OnDieUpdate()
	{
	}

	/* animation state */
	public override void OnAnimationEnter()
	{
	}
}
