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

	public static Shared.PVector3 Cast(Vector3 v)
	{
		return new Shared.PVector3 { x = v.x, y = v.y, z = v.z };
	}

	public static Vector3 Cast(Shared.PVector3 v)
	{
		return new Vector3(v.x, v.y, v.z);
	}
}
