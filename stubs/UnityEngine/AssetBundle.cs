// Stands in for the engine's asset bundles (AssetBundle, AssetBundleRequest, AssetBundleManifest): the downloaded bytes are held, but the engine's bundle format is not read, so no asset is found in them.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly byte[] m_bytes;

        internal AssetBundle(string _name, byte[] _bytes)
        {
            name = _name;
            m_bytes = _bytes;
        }

        public string[] GetAllAssetNames() { return new string[0]; }


        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string name, System.Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.complete();
            return request;
        }

        public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get { return null; } }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }
}
