using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one state's enter, update and leave delegates. Any of them may be null, and FSMSystem then
/// skips that step.
/// </summary>
public class FSMFunction
{
	private AIController _owner;
	
	private Method.FunctionVoid _enter;
	private Method.FunctionVoid _update;
	private Method.FunctionVoid _leave;
	
	// state Method
	public Method.FunctionVoid Enter 	{ get { return _enter; } }
	public Method.FunctionVoid Update	{ get { return _update; } }
	public Method.FunctionVoid Leave 	{ get { return _leave; } }
	
	/// <summary>
	/// These are read from the owner on each access, so they are the same for every state of one
	/// owner.
	/// </summary>
	public Method.FunctionVoid AnyStateEnter 	{ get { return _owner.OnAnyStateEnter; } }
	public Method.FunctionVoid AnimationEnter 	{ get { return _owner.OnAnimationEnter; } }
	public Method.FunctionVoid AnimationUpdate 	{ get { return _owner.OnAnimationUpdate; } }
	public Method.FunctionVoid AnimationLeave 	{ get { return _owner.OnAnimationLeave; } }
	
	public FSMFunction(AIController owner, Method.FunctionVoid funcEnter, Method.FunctionVoid funcUpdate, Method.FunctionVoid funcLeave) {
		_owner = owner;
		
		_enter = funcEnter;
		_update = funcUpdate;
		_leave = funcLeave;
	}
}

/* FSM SYSTEM - THE HEART OF THE FSM*/
//-----------------------------------------------------------------------
public class FSMSystem
{	
	private List<FSMState> _states;
	
	// FSM state
	private StateID _prevStateID;
	private StateID _currentStateID;
	private FSMState _currentState;
	
	// FSM force set state
	private StateID _nextStateID;
	
	public StateID PrevStateID { get { return _prevStateID; } }
	public StateID CurrentStateID { get { return _currentStateID; } }
	public StateID NextStateID { get { return _nextStateID; } }
	public FSMState CurrentState { get { return _currentState; } }
	
	public FSMSystem()
	{
		_states = new List<FSMState>();
	}
	
	
	/// <summary>
	/// Sets the starting state without calling any Leave and clears the previous state. If id was
	/// never added, the machine stays idle and Update does nothing.
	/// </summary>
	public void Start(StateID id)
	{
		_prevStateID = StateID.None;	
		_currentStateID = id;
		_currentState = FindState(id);
		
		if (_currentState == null) return;
		_currentState.EnterTime = Time.time;
		if (_currentState.FSMFunction == null) return;
		
		if (_currentState.FSMFunction.AnyStateEnter != null) _currentState.FSMFunction.AnyStateEnter();
		if (_currentState.FSMFunction.AnimationEnter != null) _currentState.FSMFunction.AnimationEnter();
		if (_currentState.FSMFunction.Enter != null) _currentState.FSMFunction.Enter();
	}
	
	public void Update(Actor target)
	{
		if (target == null) return;
		if (_currentState == null) return;
		if (_currentState.FSMFunction == null) return;
		
		//Update the current state
		if (_currentState.FSMFunction.Update != null) _currentState.FSMFunction.Update();
		
		// Requested state changes are applied here, after the current state's Update. A request
		// made inside Update therefore takes effect before the next frame's Update.
		if (_nextStateID != StateID.None)
		{
			// Cleared first, so a request made by a Leave or Enter hook stays pending.
			StateID nextStateID = _nextStateID;
			_nextStateID = StateID.None;
			PerformForceState(nextStateID);
		}
	}
	
	
	/// <summary>
	/// The previous state id is kept.
	/// </summary>
	public void Clear() 
	{
		_currentStateID = StateID.None;
		_currentState = null;
		_nextStateID = StateID.None;
		_states.Clear();
	}
	public int GetStatesCount()
	{
		return _states.Count;
	}
	/* This method creates a new STATE and adds it to the FSM
	 * Creates a Link between the FSM and the states of each state
	*/
	public void AddState(FSMState s)
	{
		if (s == null)
		{
			Debug.LogError("FSM ERROR: Null reference is not allowed");
			return;
		}
		
		// First State inserted is also the Initial state - the state the state machine is in when the simulation begins
		if (_states.Count == 0)
		{
			// The first state becomes current without its Enter running; Start runs the entry
			// hooks.
			_states.Add(s);
			_currentState = s;
			_currentStateID = s.ID;
			return;
		}
		
		// Duplicate ids are rejected, so FindState never has two candidates.
		foreach (FSMState state in _states)
		{
			if (state.ID == s.ID)
			{
				Debug.LogError("FSM ERROR: Impossible to add state " + s.ID + " because state has already been added");
				return;
			}
		}
		_states.Add(s);
	}
	

	/// <summary>
	/// Deleting the current state does not change _currentState.
	/// </summary>
	public void DeleteState(StateID id)
	{
		// Check *NullStateID* no one can delete the NULL state
		if (id == StateID.None)
		{
			Debug.LogError("FSM ERROR: NullStateID is not allowed for a real state");
			return;
		}
		
		foreach (FSMState state in _states)
		{
			if (state.ID == id)
			{
				// Remove the state from the List
				_states.Remove(state);
				// Returning right after Remove stops the foreach from moving on over the changed
				// list, which would throw.
				return;
			}
		}
		Debug.LogError("FSM ERROR: Impossible to delete state " + id + 
		". It was not on the list of states");
	}
	/// <summary>
	/// 해당하는 state 찾습니다
	/// </summary>
	/// <param name="id">Identifier.</param>
	public FSMState FindState(StateID id)
	{
		// Linear search; returns null when the id was never added.
		foreach (FSMState state in _states)
		{
			if (state.ID == id) return state;
		}
		return null;
	}

	public void SetState(StateID id)
	{
		 SetStateForce(id, false);
	}

	public void SetPrevState()
	{
		SetStateForce(PrevStateID, false);
	}

	public void SetStateForce(StateID id)
	{
		SetStateForce(id, true);
	}
	
	public static StateID _reasonState = StateID.None;
	
	public void SetStateForce(StateID id, bool isForce)
	{
		// Non-forced requests for the state already current are ignored; forced ones go through.
		if (isForce == false && _currentStateID == id) return;
	
		// Once Dead or Die is pending, later requests are dropped until it is applied. Otherwise
		// the last request before the next Update wins.
		if (_nextStateID == StateID.Dead || _nextStateID == StateID.Die) return;
		
		// Until the pending state is applied, CurrentStateID reports None.
		_currentStateID = StateID.None;
		
		_nextStateID = id;
	}
	
	private void PerformForceState(StateID id)
	{
		if (_currentStateID == id) return;
		
		FSMState state = FindState(id);
		if (state == null)
		{
			UnityEngine.Debug.LogError(id + " is not found !!");
			return;
		}
		
		// _currentStateID reads None while a change is pending, so the state being left is read
		// from _currentState.
		_prevStateID = _currentState.ID;
		
		// Needs _currentState to be set by Start. Order on leaving: animation hook, then Leave,
		// then LeaveTime is stamped.
		if (_currentState.FSMFunction.AnimationLeave != null) _currentState.FSMFunction.AnimationLeave();
		if (_currentState.FSMFunction.Leave != null) _currentState.FSMFunction.Leave();
		_currentState.LeaveTime = Time.time;
		_currentStateID = id;
		_currentState = state;
		// EnterTime is stamped before the entry hooks, so time-in-state measured from Enter starts
		// at zero.
		_currentState.EnterTime = Time.time;
		
		if (_currentState.FSMFunction.AnyStateEnter != null) _currentState.FSMFunction.AnyStateEnter();
		if (_currentState.FSMFunction.AnimationEnter != null) _currentState.FSMFunction.AnimationEnter();
		if (_currentState.FSMFunction.Enter != null) _currentState.FSMFunction.Enter();
	}
}
