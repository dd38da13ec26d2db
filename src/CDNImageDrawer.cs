using UnityEngine;

/// <summary>
/// Makes image objects of items, tips and maps from pictures kept on the CDN. The pictures are
/// blank placeholders: each object is named after its picture and holds an empty texture.
/// </summary>
public class CDNImageDrawer : MonoBehaviour
{
	public enum eItemImageDrawerType { CLUB_BAG_SMALL, COSTUME }

	private static CDNImageDrawer s_instance;

	public static CDNImageDrawer instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new GameObject("CDNImageDrawer").AddComponent<CDNImageDrawer>();
			return s_instance;
		}
	}

	/// <summary>The image of an item under parent, named after its index.</summary>
	public GameObject Global_MakeItemImageObject(int itemIndex, eItemImageDrawerType drawerType, GameObject parent, int depth, int size)
	{
		return MakeImageObject(string.Format("item_{0}", itemIndex), parent, depth);
	}

	public GameObject MakeFeedbackImageObject(string imgName, GameObject parent, System.Action onLoaded, int depth)
	{
		GameObject obj = MakeImageObject(imgName, parent, depth);
		if (onLoaded != null)
			onLoaded();
		return obj;
	}

	private GameObject MakeImageObject(string imgName, GameObject parent, int depth)
	{
		GameObject obj = new GameObject(imgName);
		obj.transform.parent = parent.transform;
		UITexture texture = obj.AddComponent<UITexture>();
		texture.mainTexture = new Texture2D(1, 1);
		texture.depth = depth;
		return obj;
	}
}
