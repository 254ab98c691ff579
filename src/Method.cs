/// <summary>
/// Delegate types shared by the state machine and the ad callbacks.
/// </summary>
public class Method
{
	public delegate void FunctionVoid();
}
