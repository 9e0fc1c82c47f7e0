/// <summary>
/// Steps of the start cut-in, in the order GameStartCutIn passes through them.
/// </summary>
public enum GameStartCutInState
{
	BeforeStart,
	SlideIn,
	Wait,
	SlideOut,
	Complete
}
