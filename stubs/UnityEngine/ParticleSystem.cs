// Stand-in for the Unity engine's ParticleSystem: nothing is emitted; it plays for its duration (or until stopped, when it loops).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float m_startedAt = float.NegativeInfinity;
		bool m_playing;

		public float duration = 1f;
		public bool loop;
		public bool isPlaying { get { return m_playing && (loop || Time.time - m_startedAt < duration); } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_playing = true; m_startedAt = Time.time; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }
	}
}
