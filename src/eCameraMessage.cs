/// <summary>
/// The messages GameManager and the UI send the in-game camera.
/// </summary>
public enum eCameraMessage
{
	Transit_Intro,
	Transit_Intro_PVP,
	Transit_ReadyToShot_Normal,
	Transit_ReadyToPut,
	Transit_Before_Fly,
	Transit_NiceShot,
	Transit_NiceShot_Stop,
	Transit_PerfectShot,
	Transit_StartShot,
	Transit_Put_Rolling,
}
