// Stand-in for the Unity engine's legacy Animation: named clips of a set length; a played clip runs on simulated time (isPlaying until its length is over, unless it loops).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal float m_startedAt, m_offset;
		internal bool m_playing;
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		bool Loops { get { return (wrapMode == WrapMode.Default ? clip.wrapMode : wrapMode) == WrapMode.Loop; } }

		public float time
		{
			get { return m_playing ? m_offset + (Time.time - m_startedAt) * speed : m_offset; }
			set { m_offset = value; m_startedAt = Time.time; }
		}
		internal bool Running { get { return m_playing && (Loops || time < length); } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return m_states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public bool isPlaying { get { return m_states.Values.Any(s => s.Running); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Running; }
		public IEnumerator GetEnumerator() { return m_states.Values.ToList().GetEnumerator(); }

		public void AddClip(AnimationClip c, string name)
		{
			m_states[name] = new AnimationState { name = name, clip = c, wrapMode = wrapMode };
			if (clip == null) clip = c;
		}

		public bool Play() { return clip != null && Play(m_states.Values.First(s => s.clip == clip).name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }

		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			Stop();
			s.m_playing = s.enabled = true;
			s.time = 0f;
			return true;
		}

		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in m_states.Values) { s.m_offset = s.time; s.m_playing = s.enabled = false; } }
	}
}
