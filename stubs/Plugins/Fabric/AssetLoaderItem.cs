// Stand-in for Fabric's AssetLoaderItem: a serialized entry naming an audio prefab and where it loads to.
namespace Fabric
{
    [System.Serializable]
    public class AssetLoaderItem
    {
        public string prefabPath;
        public string prefabToLoad;
        public string destinationPath;
    }
}
