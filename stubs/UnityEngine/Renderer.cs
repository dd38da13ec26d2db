// Stand-in for the Unity engine's renderers and materials: nothing is drawn; they keep the values set on them (a renderer's material is its own copy on first use, as in Unity).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture;
		public int renderQueue = 2000;

		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; renderQueue = source.renderQueue; foreach (var kv in source.m_colors) m_colors[kv.Key] = kv.Value; }

		public void SetColor(string property, Color c) { m_colors[property] = c; }
		public Color GetColor(string property) { return m_colors.TryGetValue(property, out Color c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		Material m_shared = new Material();
		bool m_instanced;

		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public bool useLightProbes;
		public Material sharedMaterial { get { return m_shared; } set { m_shared = value; m_instanced = false; } }
		public Material material
		{
			get { if (!m_instanced && m_shared != null) { m_shared = new Material(m_shared); m_instanced = true; } return m_shared; }
			set { m_shared = value; m_instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
