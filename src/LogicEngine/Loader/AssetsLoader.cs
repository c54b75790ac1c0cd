/*
 * Loads an asset bundle's bytes with WWW inside a Task_coroutine and keeps each loader in a static
 * dictionary keyed by primary_key. LoadSingleAsset_bundle_callBack registers the loader and starts
 * loading. The coroutine then fills the bytes and calls the callback with the key, so the caller
 * fetches the loader through GetALWithBundleName and reads GetBytes. A failed load removes the
 * loader before the callback, so that lookup returns null. Cancelling and unloading also remove
 * the entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LogicEngine.Managers;
using UnityEngine;

namespace LogicEngine.Loader
{
    /// <summary>
    /// 资源包加载：从服务器地址或本地缓存读出资源包的字节，完成后以主键回调
    /// 加载器按主键保存，直到UnloadSingleAsset
    /// </summary>
    public class AssetsLoader
    {
        public static string defaultHostURL = "file://" + Application.streamingAssetsPath + "/";   //没有给出服务器地址时使用

        private static Dictionary<string, AssetsLoader> dic_loader = new Dictionary<string, AssetsLoader>();

        public AssetVersionVO versionVO;
        private byte[] bytes;
        private Task_coroutine tc_load;

        /// <summary>
        /// 加载单个资源包
        /// </summary>
        /// <param name="_hostURL">服务器地址，为空时使用defaultHostURL</param>
        /// <param name="_fromLocal">从本地缓存 persistentDataPath/cachedBundle 读取</param>
        public static void LoadSingleAsset_bundle_callBack(AssetVersionVO _vo, Action<string> _callback, string _hostURL, bool _fromLocal)
        {
            string url = _fromLocal ? "file://" + Application.persistentDataPath + "/cachedBundle/" + _vo.url_relative
                : (string.IsNullOrEmpty(_hostURL) ? defaultHostURL : _hostURL) + _vo.url_relative;
            AssetsLoader loader = new AssetsLoader();
            loader.versionVO = _vo;
            // The loader is registered before loading starts, so a lookup during loading finds it
            // with bytes still null. A repeated key replaces the earlier entry.
            dic_loader[_vo.primary_key] = loader;
            loader.tc_load = new Task_coroutine(loader.Cortine_Load(url, _fromLocal, _callback));
        }

        private IEnumerator Cortine_Load(string _url, bool _fromLocal, Action<string> _callback)
        {
            using (WWW www = new WWW(_url))
            {
                yield return www;
                if (www.error != null)
                {
                    //加载失败：按主键取不到加载器
                    Debug.LogWarning("load asset bundle failed: " + _url + " " + www.error);
                    dic_loader.Remove(versionVO.primary_key);
                }
                else
                {
                    bytes = www.bytes;
                    //加密的缓存与设备绑定，读回时两次异或还原
                    if (_fromLocal && versionVO.isEncrypted)
                    {
                        // Cached encrypted bytes are XORed with the device identifier and then
                        // with a fixed key. Because XOR undoes itself, this restores bytes that
                        // were XORed with the same two keys.
                        bytes = AssetDecryptTool.packXor_partByte(AssetDecryptTool.packXor_partByte(bytes, SystemInfo.deviceUniqueIdentifier), "assets.example");
                    }
                }
                // The callback runs on both success and failure. Callers tell the two apart by
                // whether GetALWithBundleName returns a loader.
                _callback(versionVO.primary_key);
            }
        }

        public static AssetsLoader GetALWithBundleName(string _key)
        {
            AssetsLoader loader;
            dic_loader.TryGetValue(_key, out loader);
            return loader;
        }

        public byte[] GetBytes()
        {
            return bytes;
        }

        /// <summary>
        /// 取消加载：不再回调
        /// </summary>
        public static void CancelLoadSingleAsset_bundle(AssetVersionVO _vo)
        {
            // A null version record is a no-op.
            AssetsLoader loader = _vo == null ? null : GetALWithBundleName(_vo.primary_key);
            if (loader != null)
            {
                // After Stop the wrapper never resumes the coroutine past its WWW yield, so the
                // callback does not run.
                loader.tc_load.Stop();
                dic_loader.Remove(_vo.primary_key);
            }
        }

        public static void UnloadSingleAsset(string _key, bool _unloadAllLoadedObjects)
        {
            dic_loader.Remove(_key);
        }
    }
}
