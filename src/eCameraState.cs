/// <summary>
/// The states of the in-game camera.
/// </summary>
public enum eCameraState
{
	None,
	Intro,
	Intro_PVP,
	ReadyToShot_Normal,
	ReadyToShot_Landing,
	ReadyToPut,
	TopViewPutt,
	Before_Fly,
	NiceShot,
	NiceShot_Stop,
	PerfectShot,
	Fly,
	Put_Rolling,
}
