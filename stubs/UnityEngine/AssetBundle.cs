// Stand-in for UnityEngine.AssetBundle: an archive of assets. No bundle exists or can be read here, so
// opening one fails (null) and callers take their error path.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        // Unity 4's synchronous open of a bundle file: null when the file is not a bundle it can read.
        public static AssetBundle CreateFromFile(string path)
        {
            Debug.LogWarning("No asset bundle can be read here: " + path);
            return null;
        }

        public AssetBundleRequest LoadAsync(string name, System.Type type)
        {
            // The asset is always null here, unlike Unity, which gives the loaded asset.
            return new AssetBundleRequest(null);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
