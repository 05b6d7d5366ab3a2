namespace Welvolor.StateMachine;

/// <summary>
/// Failed is 255 so that OR-combining any state with it yields Failed.
/// </summary>
[Flags]
public enum ResultState
{
	OK = 0,
	Failed = 255,
	StateChanged = 1,
}
