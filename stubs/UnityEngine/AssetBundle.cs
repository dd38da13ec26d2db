// Stand-in for Unity's AssetBundle: a bundle made from downloaded bytes; the CDN stand-in's blank bundles hold no assets.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public byte[] bytes { get; private set; }

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest { assetBundle = new AssetBundle { bytes = binary }, isDone = true, progress = 1f };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			bytes = null;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}
}
