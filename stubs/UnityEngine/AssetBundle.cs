// Stand-in for Unity's AssetBundle: a bundle made from downloaded bytes; the CDN stand-in's blank bundles hold no assets.
namespace UnityEngine
{
	public class AssetBundle : Object
	{

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest { assetBundle = new AssetBundle(), isDone = true };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}
}
