// Stand-in for the Unity engine's inspector attributes: marks only, nothing reads them.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
