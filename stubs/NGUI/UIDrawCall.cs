// Stand-in for the NGUI kit's UIDrawCall: nothing is drawn, so there are no inactive draw calls to release.
public class UIDrawCall
{
	public static void ReleaseInactive() { }
}
