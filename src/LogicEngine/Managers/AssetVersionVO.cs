/*
 * One asset's version record. AssetsLoader uses primary_key as its lookup key, url_relative to
 * build the URL, and isEncrypted to decide how to treat cached bytes.
 */
namespace LogicEngine.Managers
{
    /// <summary>
    /// 资源版本信息
    /// </summary>
    public class AssetVersionVO
    {
        public string primary_key;          //资源主键
        public bool isAssetsBundle;
        public bool isEncrypted;            //是否加密
        public bool isNeedCacheToLocal;     //是否缓存到本地
        public string url_relative;         //相对地址
        public bool isNativeStream;
        public uint crc;
        public string str_hash128;          //版本hash
    }
}
