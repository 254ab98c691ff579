public enum StateID
{
	None,
	Stand,
	Idle,
	Move,
	Attack,
	Escape,
	Follow,
	Hide,
	Dead,
	Die,
}

/// <summary>
/// One state of an FSMSystem: its id, its hooks and the times it was last entered and left.
/// </summary>
public class FSMState
{
	private StateID _id;
	private FSMFunction _fsmFunction;

	public StateID ID { get { return _id; } }
	public FSMFunction FSMFunction { get { return _fsmFunction; } }

	public float EnterTime;
	public float LeaveTime;

	public FSMState(AIController owner, StateID id, Method.FunctionVoid funcEnter, Method.FunctionVoid funcUpdate, Method.FunctionVoid funcLeave)
	{
		_id = id;
		_fsmFunction = new FSMFunction(owner, funcEnter, funcUpdate, funcLeave);
	}
}
