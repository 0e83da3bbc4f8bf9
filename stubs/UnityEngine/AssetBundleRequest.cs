// Stand-in for UnityEngine.AssetBundleRequest: the loading of an asset from a bundle, done at once.
namespace UnityEngine
{
    public class AssetBundleRequest : YieldInstruction
    {
        internal AssetBundleRequest(Object asset)
        {
            this.asset = asset;
        }

        public Object asset { get; private set; }
    }
}
