// Stand-in for the Unity engine's LineRenderer: keeps its points and colours.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];
		public Color startColor = Color.white, endColor = Color.white;

		public int positionCount { get { return m_positions.Length; } }
		public void SetVertexCount(int count) { System.Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
}
