using System;
using LogicEngine.Managers;

namespace LogicEngine.Loader
{
    /// <summary>
    /// 资源包加载
    /// </summary>
    public class AssetsLoader
    {
        public AssetVersionVO versionVO;

        public static void LoadSingleAsset_bundle_callBack(AssetVersionVO _vo, Action<string> _callback, string _hostURL, bool _fromLocal)
        {
        }

        public static AssetsLoader GetALWithBundleName(string _key)
        {
            return null;
        }

        public static void CancelLoadSingleAsset_bundle(AssetVersionVO _vo)
        {
        }

        public static void UnloadSingleAsset(string _key, bool _unloadAllLoadedObjects)
        {
        }

        public byte[] GetBytes()
        {
            return null;
        }
    }
}
