// Stand-in for the platform SDK's NMUiView: the store review view. No view is drawn; it stays open until the player (host or test) answers it.
using System;

public enum NMUiViewState
{
	OPENED,
	FAILED,
	CLOSED,
	REWARDED,
}

public static class NMUiView
{
	static Action<NMUiViewState> s_callback;

	/// <summary>True while a review view waits for the player's answer.</summary>
	public static bool isShowing { get { return s_callback != null; } }

	/// <summary>A fresh launch: no review view open.</summary>
	internal static void Reset() { s_callback = null; }

	public static void ShowGameReviewView(Action<NMUiViewState> callback)
	{
		s_callback = callback;
	}

	/// <summary>The player's answer: the view closes and the caller is told.</summary>
	public static void Answer(NMUiViewState state)
	{
		Action<NMUiViewState> callback = s_callback;
		s_callback = null;
		if (callback != null) callback(state);
	}
}
