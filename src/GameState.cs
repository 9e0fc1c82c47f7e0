/// <summary>
/// Phase of a round. Only Playing takes throws; Playing and Viewing take camera input.
/// </summary>
public enum GameState
{
	UnControllable,
	Playing,
	Gameover,
	Complete,
	Viewing
}
