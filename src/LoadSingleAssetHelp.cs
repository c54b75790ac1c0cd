/*
 * Loads one asset bundle and can keep a copy on disk under persistentDataPath/cachedBundle, next
 * to an XML file that records the bundle's version. Callback_LoadAsset_bundle works out the cache
 * paths and registers a one-shot completion listener. It then asks AssetsLoader to load from the
 * local copy or from the host. AssetLoadComplete runs when loading ends: after a remote load it
 * writes the XML and the bundle bytes to the cache, then it dispatches the completion event. That
 * event makes the listener call the caller's loadComplete. The local-load flag and the two cache
 * paths are instance fields that each call overwrites and AssetLoadComplete reads back.
 */
using System;
using System.Xml.Serialization;
using LogicEngine.Managers.Helper;
using System.IO;
using LogicEngine.Managers;
using UnityEngine;
using LogicEngine.Loader;

/// <summary>
/// 单资源的加载帮助类 -- 角色皮肤 大型资源都使用此类
/// </summary>
public class LoadSingleAssetHelp
{
    public AssetVersionVO assetVersionVO;
    public const string LOAD_SingleAsset_EVENT_COMPLETE = "LOAD_SingleAsset_EVENT_COMPLETE";

    private bool inLocalLoadType = false;
    private string cacheSavePath_file = string.Empty;
    private string bundleXmlPath_file = string.Empty;

    public LoadSingleAssetHelp() { }

    /// <summary>
    /// Cancels by the assetVersionVO from the most recent Callback_LoadAsset_bundle call.
    /// </summary>
    public void Cancel_Callback_LoadAsset_bundle()
    {
        AssetsLoader.CancelLoadSingleAsset_bundle(this.assetVersionVO);
    }
    /// <summary>
    ///  1-1 加载assetBundle时的回调，如  角色皮肤 。使用此方法，请谨慎操作。 --如果是动态下载到 Caches 就不缓存到 Managed stack memory（热舞限时活动 的刺绣皮肤 GE4） 外部资源的TempBuffer的字节...的内存。
    ///    此方式是异步编程，编译时无法知道错误
    /// </summary>
    public void Callback_LoadAsset_bundle(param_loadAssetBundle _param_downloadAssetBundle, bool autoUnloadLoader = false)
    {
        // Every exit from this method calls loadComplete once, with the caller's
        // needConsign_argsObj first and an AssetsLoader or null second, and then clears it.
        this.assetVersionVO = _param_downloadAssetBundle._assetVersionVO;
        if (this.assetVersionVO != null)
        {
            // Runs when LOAD_SingleAsset_EVENT_COMPLETE is dispatched. Its args carry the
            // AssetsLoader found in AssetLoadComplete, and that loader may be null.
            Delegate_EventListener _onAssetsLoadComplete_handler = (object[] args_AssetsLoader) =>
            {
                if (_param_downloadAssetBundle.loadComplete != null)
                {
                    //获取   在  下端异步加载 返回 
                    if (args_AssetsLoader != null)
                    {
                        // A null first entry means no result, and loadComplete gets a null loader.
                        if (args_AssetsLoader[0] != null)
                        {
                            _param_downloadAssetBundle.loadComplete(new object[] { _param_downloadAssetBundle.needConsign_argsObj, args_AssetsLoader[0] as AssetsLoader });
                            if (autoUnloadLoader)
                            {
                                // With autoUnloadLoader set, the bundle is unloaded by primary_key
                                // right after the caller has been given the loader, so the caller
                                // must take what it needs inside loadComplete.
                                AssetsLoader.UnloadSingleAsset(this.assetVersionVO.primary_key, false);
                            }
                        }
                        else
                        {
                            _param_downloadAssetBundle.loadComplete(new object[] { _param_downloadAssetBundle.needConsign_argsObj, null });
                        }
                    }
                    else
                    {
                        _param_downloadAssetBundle.loadComplete(new object[] { _param_downloadAssetBundle.needConsign_argsObj, null });
                    }
                    // Clearing the delegate makes a second dispatch of the event do nothing for
                    // this request.
                    _param_downloadAssetBundle.loadComplete = null;
                }
            };

            if (!string.IsNullOrEmpty(assetVersionVO.url_relative))
            {
                EventManager.instance.AddEventListener(this, LOAD_SingleAsset_EVENT_COMPLETE, _onAssetsLoadComplete_handler, false, true);

                if (assetVersionVO.isNeedCacheToLocal)
                {
                    //检查本地文件是否存在。（检查程序(位于LoadAssetBundle_Help.cs的DownloadSingleAssetBundle的里一部分) 和   回收程序（PackageUnLoadUsedAssetBundle.cs））
                    //1、确定保存路径              
                    cacheSavePath_file = Application.persistentDataPath + "/cachedBundle/" + assetVersionVO.url_relative;
                    // Example: url_relative "role/skin.unity3d" gives the cache file
                    // ".../cachedBundle/role/skin.unity3d" and the version file
                    // ".../cachedBundle/role/skin.xml".
                    bundleXmlPath_file = cacheSavePath_file.Substring(0, cacheSavePath_file.LastIndexOf('.')) + ".xml";

                    FileInfo _fileInfo = new FileInfo(cacheSavePath_file);
                    //1-1、路径保证
                    if (!_fileInfo.Directory.Exists)
                    {
                        _fileInfo.Directory.Create();
                    }

                    // There are four cases. If the bundle and its XML exist and the hashes match,
                    // it loads from disk. If the hash differs, both files are deleted and it loads
                    // remotely. If the bundle exists without its XML, the bundle is deleted and it
                    // loads remotely. If there is no bundle, any stray XML is deleted and it loads
                    // remotely. A failed delete is only logged, and the load still goes ahead.
                    if (_fileInfo.Exists)
                    {
                        //有文件、检验是否需要更新的File
                        if (File.Exists(bundleXmlPath_file))
                        {
                            //-------------------------------比较版本的关键
                            if (assetVersionVO.str_hash128 == XMLTool.Instance.GetAssetBundleVersionVOByXmlFile(bundleXmlPath_file).str_hash128)
                            {
                                // This flag tells AssetLoadComplete not to write the cache again
                                // for a bundle that was read from it.
                                inLocalLoadType = true;
                                AssetsLoader.LoadSingleAsset_bundle_callBack(assetVersionVO, AssetLoadComplete, _param_downloadAssetBundle._HostURL, true);
                            }
                            else
                            {
                                try
                                {
                                    _fileInfo.Delete();
                                    File.Delete(bundleXmlPath_file);
                                }
                                catch (Exception _ex)
                                {
                                    Debug.Log(_ex.ToString());
                                }

                                inLocalLoadType = false;
                                AssetsLoader.LoadSingleAsset_bundle_callBack(assetVersionVO, AssetLoadComplete, _param_downloadAssetBundle._HostURL, false);
                            }
                        }
                        else
                        {
                            try
                            {
                                _fileInfo.Delete();
                            }
                            catch (Exception _ex)
                            {
                                Debug.Log(_ex.ToString());
                            }
                            inLocalLoadType = false;
                            AssetsLoader.LoadSingleAsset_bundle_callBack(assetVersionVO, AssetLoadComplete, _param_downloadAssetBundle._HostURL, false);
                        }
                    }
                    else
                    {
                        try
                        {
                            if (File.Exists(bundleXmlPath_file))
                            {
                                File.Delete(bundleXmlPath_file);
                            }
                        }
                        catch (Exception _ex)
                        {
                            Debug.Log(_ex.ToString());
                        }
                        inLocalLoadType = false;
                        AssetsLoader.LoadSingleAsset_bundle_callBack(assetVersionVO, AssetLoadComplete, _param_downloadAssetBundle._HostURL, false);
                    }
                }
                else
                {
                    // If the bundle is not set to be cached, it loads without touching the disk,
                    // and inLocalLoadType keeps its old value.
                    AssetsLoader.LoadSingleAsset_bundle_callBack(assetVersionVO, AssetLoadComplete, _param_downloadAssetBundle._HostURL, false);
                }
            }
            else
            {
                // An empty relative URL means there is nothing to load, so the caller gets a null
                // loader at once and no listener is registered.
                if (_param_downloadAssetBundle.loadComplete != null)
                {
                    _param_downloadAssetBundle.loadComplete(new object[] { _param_downloadAssetBundle.needConsign_argsObj, null });
                    _param_downloadAssetBundle.loadComplete = null;
                }
            }
        }
        else
        {
            if (_param_downloadAssetBundle.loadComplete != null)
            {
                _param_downloadAssetBundle.loadComplete(new object[] { _param_downloadAssetBundle.needConsign_argsObj, null });
                _param_downloadAssetBundle.loadComplete = null;
            }
        }
    }


    /// <summary>
    /// 加载资源丢出回调！ 
    /// </summary>
    /// <param name="_key"></param>
    private void AssetLoadComplete(string _key)
    {
        // When the loader came from the host and its versionVO asks for caching, the XML is
        // written before the bundle bytes, both to the paths chosen in Callback_LoadAsset_bundle.
        AssetsLoader _assetLoader = AssetsLoader.GetALWithBundleName(_key);
        if (!inLocalLoadType)
        {
            //11--加载完毕在缓存到本地
            if (_assetLoader != null)
            {
                if (_assetLoader.versionVO.isNeedCacheToLocal)
                {
                    //创建新的XML
                    CreateAssetBundleXML(bundleXmlPath_file);
                    //创建新的 资源文件

                    byte[] _toCacheBytes;
                    if (_assetLoader.versionVO.isEncrypted)
                    {
                        // Encrypted bundles are passed through packXor_partByte twice before
                        // saving, first with a fixed string and then with the device's unique
                        // identifier.
                        byte[] _cachingCode = AssetDecryptTool.packXor_partByte(_assetLoader.GetBytes(), "assets.example");
                        _toCacheBytes = AssetDecryptTool.packXor_partByte(_cachingCode, UnityEngine.SystemInfo.deviceUniqueIdentifier);
                    }
                    else
                    {
                        _toCacheBytes = _assetLoader.GetBytes();
                    }
                    File.WriteAllBytes(cacheSavePath_file, _toCacheBytes);
                }
            }
            else
            {
                if (LogicEngine.Log.LogicEngineLogger.LOG_LEVEL == LogicEngine.Log.LogLevel.LOG)
                { Debug.Log("AssetLoadComplete _assetLoader is null _key --------------------------------->" + _key); }
            }
        }

        //2、所有加载完成
        EventManager.instance.DispatchEvent(this, LOAD_SingleAsset_EVENT_COMPLETE, new object[] { _assetLoader });
    }

    /// <summary>
    /// 创建XML --存储资源信息
    /// </summary>
    /// <param name="_savePath"></param>
    private void CreateAssetBundleXML(string _savePath)
    {
        // The XML records this instance's assetVersionVO, and its str_hash128 is what the next
        // load compares against.
        XMLTool.Instance.CreateXmlFile_assetBundleVerify(_savePath, this.assetVersionVO);
    }

    #region VO:参数类型
    //加载中类型
    public struct param_loadAssetBundle
    {
        public string _HostURL;//不设置默认
        public AssetVersionVO _assetVersionVO;
        public Delegate_EventListener loadComplete;
        public object[] needConsign_argsObj;//需要自定义回调回传的
    }
    #endregion
}
