// Stand-in for the Unity engine's TrailRenderer: keeps its settings.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool autodestruct;
	}
}
