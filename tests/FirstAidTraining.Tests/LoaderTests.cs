/*
 * Exercises picture loading, bundle loading with a local cache, and the XML helper, against files
 * written into a temporary folder. Single loads call back once, with the consigned arguments and
 * either a texture or the loaded bundle. The serial helpers keep queues, and the tests check that
 * loads finish in the order queued, with a failed load still calling back. Bundle tests depend on
 * the cache folder under persistentDataPath and on the small XML file written beside each cached
 * bundle. That XML file decides whether a load downloads again or reuses the cached copy.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LogicEngine.Loader;
using LogicEngine.Managers;
using LogicEngine.Managers.Helper;
using UnityEngine;
using Xunit;

// Pictures, bundles with their cache, and the XML files
public class LoaderTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty folder, which
    /// Dispose deletes.
    /// </summary>
    readonly string m_dir = Directory.CreateTempSubdirectory().FullName;
    readonly string m_cache = Application.persistentDataPath + "/cachedBundle";

    public LoaderTests()
    {
        Play.ToMain();
        // The cache folder is shared by all tests. Deleting it up front makes the first bundle
        // load in each test a download.
        if (Directory.Exists(m_cache))
        {
            Directory.Delete(m_cache, true);
        }
    }

    public void Dispose()
    {
        Directory.Delete(m_dir, true);
    }

    // 只有宽高的 PNG 头，替身的贴图只读这些
    public static byte[] Png(int width, int height)
    {
        // Width and height are written as 16-bit big-endian values into bytes 18 to 19 and 22 to
        // 23. The two bytes before each stay zero, so sizes above 65535 do not fit.
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
        png[18] = (byte)(width >> 8);
        png[19] = (byte)width;
        png[22] = (byte)(height >> 8);
        png[23] = (byte)height;
        return png;
    }

    /// <summary>
    /// Writes the bytes under the test folder and returns the full path. Because this method is
    /// named File, the System.IO class has to be written out in full in this class.
    /// </summary>
    string File(string name, byte[] bytes)
    {
        string path = Path.Combine(m_dir, name);
        System.IO.File.WriteAllBytes(path, bytes);
        return path;
    }

    [Fact]
    public void SinglePictureLoadsOrFallsBackToTheFailPicture()
    {
        List<object[]> got = new List<object[]>();
        // The consigned array comes back as args[0] and the texture as args[1].
        LoadSingleImageHelp.param_loadImage good = new LoadSingleImageHelp.param_loadImage { picturePath = "file://" + File("a.png", Png(40, 30)), loadComplete = args => got.Add(args), needConsign_argsObj = new object[] { "a" } };
        new LoadSingleImageHelp().Callback_LoadImage(good);
        // The same request, pointed at a file that does not exist.
        LoadSingleImageHelp.param_loadImage bad = good;
        bad.picturePath = "file://" + m_dir + "/missing.png";
        new LoadSingleImageHelp().Callback_LoadImage(bad);
        // Loads finish asynchronously, so the test waits until both callbacks have come in.
        Assert.True(Play.Live(() => got.Count == 2));
        List<Texture2D> textures = got.ConvertAll(args => (Texture2D)args[1]);
        Assert.Contains(textures, t => t.width == 40 && t.height == 30);
        // The failed load still calls back, with a texture named loadPicFail.
        Assert.Contains(textures, t => t.name == "loadPicFail");
        // Both requests share one consigned array, so whichever finished first carries "a".
        Assert.Equal("a", ((object[])got[0][0])[0]);
    }

    [Fact]
    public void QueuedPicturesLoadOneAtATimeInOrder()
    {
        List<string> order = new List<string>();
        foreach (string name in new[] { "x", "y", "z" })
        {
            string path = "file://" + File(name + ".png", Png(8, 8));
            SerialedLoadImageHelp.Instance.EnqueueEventLoadImage(new LoadSingleImageHelp.param_loadImage { picturePath = path, loadComplete = args => order.Add(name) });
        }
        // After one frame, the first request has left the queue and the other two are waiting.
        EngineHost.Step();
        Assert.Equal(2, SerialedLoadImageHelp.Instance.GetSerialedEventQueueSize());
        Assert.True(Play.Live(() => order.Count == 3));
        Assert.Equal(new[] { "x", "y", "z" }, order);
    }

    AssetsLoader LoadBundle(AssetVersionVO vo)
    {
        AssetsLoader loaded = null;
        LoadSingleAssetHelp.param_loadAssetBundle load = new LoadSingleAssetHelp.param_loadAssetBundle { _HostURL = "file://" + m_dir + "/", _assetVersionVO = vo, loadComplete = args => loaded = (AssetsLoader)args[1] };
        new LoadSingleAssetHelp().Callback_LoadAsset_bundle(load);
        Assert.True(Play.Live(() => loaded != null));
        return loaded;
    }

    [Fact]
    public void BundleIsDownloadedCachedForThisDeviceAndReloadedWhenItsHashChanges()
    {
        Directory.CreateDirectory(m_dir + "/scene");
        File("scene/b.bundle", new byte[] { 1, 2, 3, 4 });
        // isNeedCacheToLocal and isEncrypted make the first load write a cached copy whose bytes
        // differ from the downloaded ones.
        AssetVersionVO vo = new AssetVersionVO { primary_key = "KV110_b", url_relative = "scene/b.bundle", isNeedCacheToLocal = true, isEncrypted = true, str_hash128 = "h1" };

        // GetBytes still gives the plain bytes. The copy under cachedBundle keeps the relative
        // path, and b.xml beside it records hash h1.
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, LoadBundle(vo).GetBytes());
        byte[] cached = System.IO.File.ReadAllBytes(m_cache + "/scene/b.bundle");
        Assert.NotEqual(new byte[] { 1, 2, 3, 4 }, cached);
        Assert.Equal("h1", XMLTool.Instance.GetAssetBundleVersionVOByXmlFile(m_cache + "/scene/b.xml").str_hash128);

        // The source changes but the hash does not, so the cached 1,2,3,4 is loaded, not the new
        // file.
        File("scene/b.bundle", new byte[] { 9, 9 });
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, LoadBundle(vo).GetBytes());

        // A new hash makes the loader download again and rewrite b.xml with h2.
        vo.str_hash128 = "h2";
        Assert.Equal(new byte[] { 9, 9 }, LoadBundle(vo).GetBytes());
        Assert.Equal("h2", XMLTool.Instance.GetAssetBundleVersionVOByXmlFile(m_cache + "/scene/b.xml").str_hash128);

        // Without b.xml the cache is not used: the current file is downloaded and b.xml is written
        // again.
        System.IO.File.Delete(m_cache + "/scene/b.xml");
        File("scene/b.bundle", new byte[] { 7 });
        Assert.Equal(new byte[] { 7 }, LoadBundle(vo).GetBytes());
        Assert.True(System.IO.File.Exists(m_cache + "/scene/b.xml"));
    }

    [Fact]
    public void QueuedBundlesLoadInOrderAndXorTwiceGivesTheBytesBack()
    {
        List<string> order = new List<string>();
        // r 没有文件：加载失败也回调，队列接着走
        foreach (string name in new[] { "p", "r", "q" })
        {
            if (name != "r")
            {
                File(name + ".bundle", new byte[] { 5 });
            }
            AssetVersionVO vo = new AssetVersionVO { primary_key = name, url_relative = name + ".bundle" };
            SerialedLoadAssetHelp.Instance.EnqueueEventLoadAsset(new LoadSingleAssetHelp.param_loadAssetBundle { _HostURL = "file://" + m_dir + "/", _assetVersionVO = vo, loadComplete = args => order.Add(name) });
        }
        // r comes back between p and q, so a failed load does not stall or reorder the queue.
        Assert.True(Play.Live(() => order.Count == 3));
        Assert.Equal(new[] { "p", "r", "q" }, order);

        // The values cover both ends of the byte range. XOR with the same key once changes the
        // bytes, and doing it twice restores every byte.
        byte[] bytes = { 0, 1, 250, 255 };
        byte[] once = AssetDecryptTool.packXor_partByte(bytes, "key");
        Assert.NotEqual(bytes, once);
        Assert.Equal(bytes, AssetDecryptTool.packXor_partByte(once, "key"));
    }

    [Fact]
    public void VerifyFilesAndTheLoginAddressAreWrittenAndReadBack()
    {
        AssetVersionVO a = new AssetVersionVO { primary_key = "KV1", isAssetsBundle = true, url_relative = "a.bundle", crc = 7, str_hash128 = "ha" };
        AssetVersionVO b = new AssetVersionVO { primary_key = "KV2", isEncrypted = true, url_relative = "b.bundle", crc = 8, str_hash128 = "hb" };
        string many = Path.Combine(m_dir, "many.xml");
        // The list overload writes many records into one file. Reading it gives a dictionary keyed
        // by primary_key, with the flags, crc and relative path kept.
        XMLTool.Instance.CreateXmlFile_assetBundleVerify(many, new List<AssetVersionVO> { a, b });
        Dictionary<string, AssetVersionVO> read = XMLTool.Instance.GetAssetBundleVersionVODicByXmlFile(many);
        Assert.True(read["KV1"].isAssetsBundle && read["KV2"].isEncrypted);
        Assert.Equal(8u, read["KV2"].crc);
        Assert.Equal("a.bundle", read["KV1"].url_relative);

        string one = Path.Combine(m_dir, "one.xml");
        // The single-record overload is read back with the single-record reader.
        XMLTool.Instance.CreateXmlFile_assetBundleVerify(one, b);
        Assert.Equal("hb", XMLTool.Instance.GetAssetBundleVersionVOByXmlFile(one).str_hash128);

        // The address file has a comment node before its elements, and the reader still finds the
        // login address.
        string address = File("address.xml", System.Text.Encoding.UTF8.GetBytes("<Address><!-- 服务器 --><登入地址>old</登入地址><端口>9000</端口></Address>"));
        Assert.Equal("old", XMLTool.Instance.GetIPFromByXmlFile(address));
        // Writing a new IP replaces only that element, so the port read back afterwards is
        // unchanged.
        XMLTool.Instance.SetIPWriteToXmlFile(address, "127.0.0.1");
        Assert.Equal("127.0.0.1", XMLTool.Instance.GetIPFromByXmlFile(address));
        Assert.Equal("9000", XMLTool.Instance.GetIPDicFromByXmlFile(address)["端口"]);
    }

    [Fact]
    public void ScreenNameMergeUpdatesAKnownKeyAndAddsANewOne()
    {
        // This test writes to the real config under streamingAssetsPath, so the original text is
        // saved here and written back in finally.
        string path = Application.streamingAssetsPath + "/Config/ScreenName.xml";
        string original = System.IO.File.ReadAllText(path);
        try
        {
            // The first call adds key 110kV_A. The second call gives it a new hash and crc and
            // adds key B.
            XMLTool.Instance.OnChangeScenceXml(new List<AssetVersionVO> { new AssetVersionVO { primary_key = "110kV_A", str_hash128 = "h1", crc = 1 } });
            XMLTool.Instance.OnChangeScenceXml(new List<AssetVersionVO>
            {
                new AssetVersionVO { primary_key = "110kV_A", str_hash128 = "h2", crc = 2 },
                new AssetVersionVO { primary_key = "B", str_hash128 = "hb", crc = 3 },
            });
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlNodeList ids = doc.SelectNodes("/ScreenName/id");
            // There are only two ids, so the known key was updated in place rather than added
            // twice.
            Assert.Equal(2, ids.Count);
            // Each id's inner text joins its child values, ending with the record's key, hash and
            // crc.
            Assert.Equal("0110kV变电站手动输入110kV_Ah22", ids[0].InnerText);
            Assert.Equal("10kV变电站手动输入Bhb3", ids[1].InnerText);
        }
        finally
        {
            System.IO.File.WriteAllText(path, original);
        }
    }
}
