/*
 * Base for units driven by a state machine: it owns an FSMSystem, builds nine states from its own
 * hook methods and forwards each frame to it. OnEnter builds the states and starts in Hide. After
 * that, Update ticks the current state and then refills the booster gauge. SetState only queues a
 * request, and the switch happens inside the next FSM tick after the current state's Update hook,
 * so CurrentStateID reads None while a change is pending. Trigger contacts go either to food or to
 * another unit's OnDamage, and subclasses fill in the hooks and the virtual flags.
 */
using UnityEngine;

public abstract class BaseUnit : AIController, IReciveCollision
{
	public int index;
	private string nickName;

	public Transform model;							//Model이 되며 Collision이 이뤄지고 움직여집니다
	public Transform rotateBone;					//캐릭터의 Degree 를 맞춰 Bullet이 발사되는 Direction을 잡아줍니다.

	public Collider2D UnitCollider;					//Unit의 Collider 입니다.

	// spriteEffect
	public SpriteRenderer spriteRenderer;
	public SpriteGlow.SpriteGlowEffect spriteEffect;
	public TrailRenderer trail;
	public TextMesh textMesh;
	public SpriteGlow.SpriteGlowEffect[] subSpriteEffecs;
	public TrailRenderer[] subTrails;

	/// <summary>
	/// Mirrors the state for the inspector only. SetState writes the requested ID here, and
	/// CurrentStateID() later overwrites it with the machine's value, which may be None while a
	/// change is pending.
	/// </summary>
	[SerializeField] StateID currentStateID; // for inspector debug

	public Transform TargetTransform;

	public virtual string NickName
	{
		get
		{
			return nickName;
		}
		set
		{
			nickName = value;
			// The setter also writes the label, so textMesh must be assigned before NickName is
			// set.
			textMesh.text = value;
		}
	}

	// 자기자신의 상태
	public Vector3 velocity;
	public float angle;
	public Discus Discus;

	protected float curBoosterGauge;
	public virtual float CurBoosterGauge
	{
		get
		{
			return curBoosterGauge;
		}
		set
		{
			curBoosterGauge = value;
		}
	}

	public int curScore;
	public virtual int CurScore
	{
		get
		{
			return curScore;
		}
		set
		{
			curScore = value;

			// Every score change resizes the discus, so Discus must be assigned before CurScore is
			// set.
			Discus.RenewalDiscusSize(curScore);
		}
	}

	public int Kill;

	private FSMSystem _fsm = new FSMSystem();
	public FSMSystem FSM
	{
		get
		{
			return _fsm;
		}
	}

	// 판정
	public virtual eTeamType TeamType { get { return eTeamType.Character; } }
	/// <summary>
	/// Compares against the machine's current ID, which is None while a change is pending, so a
	/// unit with Dead queued but not yet entered reads as not dead.
	/// </summary>
	public virtual bool IsDead { get { return CurrentStateID() == StateID.Dead; } }
	public virtual bool IsStop { get { return false; } }
	public virtual bool IsWalk { get { return false; } }
	public virtual bool IsBooster { get { return false; } }
	public virtual float currentSpeed
	{
		get
		{
			if (IsBooster)
			{
				// Each read has a side effect while boosting: it drains 0.2 gauge per second of
				// frame time, e.g. 0.2 × 0.02 = 0.004 at 50 frames per second, so reading the
				// property twice in a frame drains twice.
				CurBoosterGauge -= Time.deltaTime * 0.2f;
				return StageManager.Instance.BoosterSpeed;
			}
			else
			{
				return StageManager.Instance.MoveSpeed;
			}
		}
	}

	public virtual bool IsLeader { get { return true; } }

	private Transform particle_LoveEffect;
	public bool IsLoveEffect { get { return particle_LoveEffect != null; } }

	private Transform particle_BoosterEffect;
	public bool IsBoosterEffect { get { return particle_BoosterEffect != null; } }

	// State Method
	public void SetState(StateID stateID) { currentStateID = stateID; this._fsm.SetState(stateID); }
	public void SetPrevState() { this._fsm.SetPrevState(); }
	public void SetStateForce(StateID stateID) { this._fsm.SetStateForce(stateID); }

	public float GetCurrentStateEnterTime()
	{
		// Reads the current FSMState, which is null until MakeFSM has added a state, so call this
		// only after OnEnter.
		return this._fsm.CurrentState.EnterTime;
	}

	public float GetCurrentStateLeaveTime()
	{
		return this._fsm.CurrentState.LeaveTime;
	}

	public float GetStateEnterTime(StateID stateID)
	{
		FSMState state = this._fsm.FindState(stateID);
		if (state != null)
		{
			return state.EnterTime;
		}

		// An ID that was never registered reports 0 rather than failing.
		return 0;
	}

	public float GetStateLeaveTime(StateID stateID)
	{
		FSMState state = this._fsm.FindState(stateID);
		if (state != null)
		{
			return state.LeaveTime;
		}

		return 0;
	}

	public StateID CurrentStateID()
	{
		currentStateID = this._fsm.CurrentStateID;
		return this._fsm.CurrentStateID;
	}

	public StateID PrevStateID()
	{
		return this._fsm.PrevStateID;
	}

	// awake
	protected override void Awake()
	{
	}

	public virtual void OnEnter()
	{
		// MakeFSM clears and re-adds all states, so running OnEnter again restarts the unit. Start
		// then enters Hide, sets the previous ID to None and runs Hide's entry hooks.
		MakeFSM();
		FSM.Start(StateID.Hide);
	}
	// ----------------------------------- behaviors ----------------------------------- 
	public virtual void OnSetCamera()
	{
		Util.TransformIdentityLocal(this.transform, Camera.main.transform, new Vector3(0, 0, -10));
	}
	/// <summary>
	/// One ColorInfo is fetched and applied to the trail, the glow, the discus and every sub effect
	/// and sub trail, so all parts of a unit share one color. The trails' _OutlineColor gets the
	/// HDR variant, while the glows get the plain color.
	/// </summary>
	public void SetColor()
	{
		// trail color
		// spriteEffect GlowColor
		ColorInfo info = GameManager.Instance.ColorData.GetColorInfo();

		trail.startColor = Color.white;
		trail.endColor = Color.white;
		trail.materials[0].SetColor("_OutlineColor", info.HDRColor);
		spriteEffect.GlowColor = info.Color;

		Discus.SetColor(info.Color);

		for (int i = 0; i < subSpriteEffecs.Length; ++i)
		{
			subSpriteEffecs[i].GlowColor = info.Color;
		}
		for (int i = 0; i < subTrails.Length; ++i)
		{
			subTrails[i].materials[0].SetColor("_OutlineColor", info.HDRColor);
		}
	}


	public void SetSubArrowActive(bool isActive)
	{
		for (int i = 0; i < subSpriteEffecs.Length; ++i)
		{
			subSpriteEffecs[i].gameObject.SetActive(isActive);
		}
	}

	// update
	protected override void Start()
	{
	}

	protected override bool Update()
	{
		// FSM requires a state system to be operable
		if (_fsm.GetStatesCount() <= 0) return false;

		this._fsm.Update(this);


		// Refills at 0.05 per second after the state's Update hook, so an empty gauge takes 20
		// seconds to reach 1. Only the value before the step is checked, so the last step can pass
		// 1 slightly, e.g. 0.999 + 0.05 × 0.03 = 1.0005.
		if (CurBoosterGauge < 1)
		{
			CurBoosterGauge += Time.deltaTime * 0.05f;
		}

		return true;
	}

	// -----------------------------------  ----------------------------------- 
	protected void MakeFSM()
	{
		// Clear resets the current and pending state. The first AddState (Stand) becomes current
		// until FSM.Start picks another state. Only the nine IDs added here can be entered;
		// requesting any other ID makes the switch log that it is not found and keep the current
		// state.
		_fsm.Clear();
		_fsm.AddState(new FSMState(this, StateID.Stand, OnStandEnter, OnStandUpdate, OnStandLeave));
		_fsm.AddState(new FSMState(this, StateID.Idle, OnIdleEnter, OnIdleUpdate, OnIdleLeave));
		_fsm.AddState(new FSMState(this, StateID.Move, OnMoveEnter, OnMoveUpdate, OnMoveLeave));
		_fsm.AddState(new FSMState(this, StateID.Attack, OnAttackEnter, OnAttackUpdate, OnAttackLeave));
		_fsm.AddState(new FSMState(this, StateID.Escape, OnEscapeEnter, OnEscapeUpdate, OnEscapeLeave));
		_fsm.AddState(new FSMState(this, StateID.Follow, OnFollowEnter, OnFollowUpdate, OnFollowLeave));
		_fsm.AddState(new FSMState(this, StateID.Hide, OnHideEnter, OnHideUpdate, OnHideLeave));
		_fsm.AddState(new FSMState(this, StateID.Dead, OnDeadEnter, OnDeadUpdate, OnDeadLeave));
		_fsm.AddState(new FSMState(this, StateID.Die, OnDieEnter, OnDieUpdate, OnDieLeave));
	}

	// 피격
	public virtual void OnDamage(BaseUnit unit, int targetlayer) {}


	public void OnTriggerEnter2D(GameObject tossGameObject, Collider2D collision)
	{
		// Contacts on the Discus layer are ignored. Food and FoodFollow contacts make the food
		// follow this unit, passing tossGameObject's layer. Any other collider that carries a
		// BaseUnit receives OnDamage with this unit as the attacker.
		if (collision.gameObject.layer == LayerMask.NameToLayer("Discus")) { return; }
		if (collision.gameObject.layer == LayerMask.NameToLayer("Food") || collision.gameObject.layer == LayerMask.NameToLayer("FoodFollow"))
		{
			var food = collision.GetComponent<Food>();

			if (food != null)
			{
				food.OnFollow(this, tossGameObject.layer);
			}
		}
		else
		{
			var baseUnit = collision.GetComponent<BaseUnit>();
			if (baseUnit != null)
			{
				baseUnit.OnDamage(this, tossGameObject.layer);
			}
		}
	}
	public void OnCollisionEnter2D(GameObject tossGameObject, Collision2D collision)
	{
	}


	// ----------------------------------- update ----------------------------------- 
	/* any state */
	public override void OnAnyStateEnter()
	{
	}

	/* stand */
	public override void OnStandEnter()
	{
	}
	public override void OnStandUpdate()
	{
	}
	public override void OnStandLeave()
	{
	}

	/* idle */
	public override void OnIdleEnter()
	{
	}
	public override void OnIdleUpdate()
	{
	}
	public override void OnIdleLeave()
	{
	}
	public override void OnDashEnter()
	{
	}
	public override void OnDashUpdate()
	{
	}
	public override void OnDashLeave()
	{
	}

	/* move */
	public override void OnMoveEnter()
	{
	}
	public override void OnMoveUpdate()
	{
	}
	public override void OnMoveLeave()
	{
	}
	public override void OnEvasionEnter()
	{
	}
	public override void OnEvasionUpdate()
	{
	}
	public override void OnEvasionLeave()
	{
	}

	/* attack */
	public override void OnAttackEnter()
	{
	}
	public override void OnAttackUpdate()
	{
	}
	public override void OnAttackLeave()
	{
	}

	/* attack2 */
	public override void OnAttack2Enter()
	{
	}
	public override void OnAttack2Update()
	{
	}
	public override void OnAttack2Leave()
	{
	}

	/* damage react*/
	public override void OnDefenceEnter()
	{
	}

	public override void OnDefenceUpdate()
	{
	}
	public override void OnDefenceLeave()
	{
	}

	public virtual void OnMatchingEnter()
	{

	}

	public virtual void OnMatchingUpdate()
	{

	}

	public virtual void OnMatchingLeave()
	{

	}

	public override void OnKnockbackEnter()
	{
	}
	public override void OnKnockbackUpdate()
	{
	}
	public override void OnKnockbackLeave()
	{
	}

	public override void OnStunEnter()
	{
	}
	public override void OnStunUpdate()
	{
	}
	public override void OnStunLeave()
	{
	}

	/* BlackHole */
	public override void OnBlackHoleEnter()
	{
	}

	public override void OnBlackHoleUpdate()
	{
	}
	public override void OnBlackHoleLeave()
	{
	}

	public override void OnHideEnter()
	{
	}

	public override void OnHideUpdate()
	{
	}
	public override void OnHideLeave()
	{
	}

	public override void OnCrashEnter()
	{
	}
	public override void OnCrashUpdate()
	{
	}
	public override void OnCrashLeave()
	{
	}

	public override void OnVictoryEnter()
	{
	}
	public override void OnVictoryUpdate()
	{
	}
	public override void OnVictoryLeave()
	{
	}

	public override void OnFailEnter()
	{
	}
	public override void OnFailUpdate()
	{
	}
	public override void OnFailLeave()
	{
	}

	/* state */
	public override void OnDeadEnter()
	{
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
	public override void OnDieLeave()
	{
	}

	/* animation */
	public override void OnAnimationEnter()
	{
	}
	public override void OnAnimationUpdate()
	{
	}
	public override void OnAnimationLeave()
	{
	}

	public float GetCurrentAnimationDuration()
	{
		// Returns 0 here; nothing in this class measures an animation's length.
		return 0;
	}
}
