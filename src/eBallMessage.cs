/// <summary>
/// The messages GameManager sends the ball.
/// </summary>
public enum eBallMessage
{
	Transit_ReadyToShot,
	Transit_ReadyToPut,
	Transit_Fly,
	Transit_Fake_Fly,
	Transit_Put_Rolling,
}
