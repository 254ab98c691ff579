/*
 * Declares the empty, overridable hooks that a finite state machine calls on its owner: an Enter,
 * Update and Leave method for each state, plus the shared OnAnyStateEnter and OnAnimation hooks.
 * FSMFunction reads OnAnyStateEnter and the three OnAnimation methods from the owner for every
 * state. The per-state triples are passed in when a subclass builds its states. Every body here
 * does nothing, so a subclass overrides only the hooks it needs.
 */
using UnityEngine;

public class AIController : Actor
{
	public AIController() {
	}

	
	virtual protected void Awake() {}
	
	
	virtual protected void Start() {}
	
	/// <summary>
	/// Returns true and does no work; BaseUnit overrides it to return false while its state machine
	/// has no states.
	/// </summary>
	virtual protected bool Update() {
		return true;
	}
	
	virtual protected void Reset() {}
	
	/// <summary>
	/// FSMSystem calls this first on every state entry, then OnAnimationEnter, then the entered
	/// state's own Enter.
	/// </summary>
	virtual public void OnAnyStateEnter(){}
	
	/// <summary>
	/// BaseUnit.MakeFSM wires only the Stand, Idle, Move, Attack, Escape, Follow, Hide, Dead and
	/// Die triples into states.
	/// </summary>
	virtual public void OnStandEnter(){}
	virtual public void OnStandUpdate(){}
	virtual public void OnStandLeave(){}
	virtual public void OnIdleEnter(){}
	virtual public void OnIdleUpdate(){}
	virtual public void OnIdleLeave(){}
	virtual public void OnDashEnter(){}
	virtual public void OnDashUpdate(){}
	virtual public void OnDashLeave(){}
	
	virtual public void OnMoveEnter(){}
	virtual public void OnMoveUpdate(){}
	virtual public void OnMoveLeave(){}
	virtual public void OnEvasionEnter(){}
	virtual public void OnEvasionUpdate(){}
	virtual public void OnEvasionLeave(){}
	virtual public void OnAttackEnter(){}
	virtual public void OnAttackUpdate(){}
	virtual public void OnAttackLeave(){}
	virtual public void OnEscapeEnter(){}
	virtual public void OnEscapeUpdate(){}
	virtual public void OnEscapeLeave(){}
	
	
	virtual public void OnFollowEnter(){}
	virtual public void OnFollowUpdate(){}
	virtual public void OnFollowLeave(){}
	
	virtual public void OnAttack2Enter(){}
	virtual public void OnAttack2Update(){}
	virtual public void OnAttack2Leave(){}
	
	virtual public void OnDefenceEnter(){}
	virtual public void OnDefenceUpdate(){}
	virtual public void OnDefenceLeave(){}
	
	virtual public void OnMachingEnter(){}
	virtual public void OnMachingUpdate(){}
	virtual public void OnMachingLeave(){}
	
	virtual public void OnKnockbackEnter(){}
	virtual public void OnKnockbackUpdate(){}
	virtual public void OnKnockbackLeave(){}
	
	virtual public void OnStunEnter(){}
	virtual public void OnStunUpdate(){}
	virtual public void OnStunLeave(){}
	
	virtual public void OnBlackHoleEnter(){}
	virtual public void OnBlackHoleUpdate(){}
	virtual public void OnBlackHoleLeave(){}
	
	virtual public void OnHideEnter(){}
	virtual public void OnHideUpdate(){}
	virtual public void OnHideLeave(){}
	
	virtual public void OnCrashEnter(){}
	virtual public void OnCrashUpdate(){}
	virtual public void OnCrashLeave(){}
	
	virtual public void OnVictoryEnter(){}
	virtual public void OnVictoryUpdate(){}
	virtual public void OnVictoryLeave(){}
	
	virtual public void OnFailEnter(){}
	virtual public void OnFailUpdate(){}
	virtual public void OnFailLeave(){}
	
	virtual public void OnDeadEnter(){}
	virtual public void OnDeadUpdate(){}
	virtual public void OnDeadLeave(){}
	
	virtual public void OnDieEnter(){}
	virtual public void OnDieUpdate(){}
	virtual public void OnDieLeave(){}
	
	/// <summary>
	/// OnAnimationLeave runs before the leaving state's own Leave.
	/// </summary>
	virtual public void OnAnimationEnter(){}
	virtual public void OnAnimationUpdate(){}
	virtual public void OnAnimationLeave(){}
}
