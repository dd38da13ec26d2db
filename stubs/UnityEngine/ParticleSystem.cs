// Stand-in for the Unity engine's ParticleSystem: nothing is emitted, and playing or stopping it does nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{

		public float duration = 1f;

		public void Play() { Play(true); }
		public void Play(bool withChildren) { }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }
	}
}
