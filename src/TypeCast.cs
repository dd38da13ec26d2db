using UnityEngine;

/// <summary>
/// Converts the shared data types to the engine's.
/// </summary>
public static class TypeCast
{
	public static Color Cast(Shared.SkinColor color)
	{
		return new Color32(color.r, color.g, color.b, 255);
	}
}
