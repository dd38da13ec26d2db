/// <summary>
/// The states of the ball.
/// </summary>
public enum eBallState
{
	None,
	ReadyToShot,
	ReadyToPut,
	Fly,
	Fake_Fly,
	Put_Rolling,
}
