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
	/// <summary>
	/// The action waits for the user or an outside answer; the process stays open until it is run again.
	/// </summary>
	Pending = 2,
	NeedConfirm = 4,
}
