/*
 * Reads and writes small XML files: an asset-verify manifest (an AssetVerify root with one child
 * per AssetVersionVO, each holding eight text fields), an Address file of name/value pairs, and a
 * ScreenName list that is merged with AssetVersionVO entries. All calls go through the single
 * shared Instance. The class holds no other state, so each call builds or loads its own
 * XmlDocument. Writers build the whole tree in memory before saving to the given path. The
 * manifest and IP writers catch and log save errors; OnChangeScenceXml does not. Readers load
 * through XmlReader, parse text back with Convert, and most of them skip comments.
 */
using System;
using System.Collections.Generic;
using LogicEngine.Managers.Version;
using System.IO;
using System.Xml;
using UnityEngine;


namespace LogicEngine.Managers.Helper
{
    public class XMLTool
    {
        private static XMLTool _instance;

        /// <summary>
        /// The static constructor builds the one instance before the class is first used; together
        /// with the private constructor below, Instance is the only way to obtain it.
        /// </summary>
        static XMLTool()
        {
            _instance = new XMLTool();
        }

        private XMLTool() { }

        public static XMLTool Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Appends a new element called name to parentNode, with value as its text. Because the
        /// value is stored as text, any markup characters in it are escaped on save rather than
        /// parsed.
        /// </summary>
        private void CreateCustomNode(XmlDocument xmlDoc, XmlNode parentNode, string name, string value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, null);
            node.InnerText = value;
            parentNode.AppendChild(node);
        }

        /// <summary>
        /// 创建资源校验XML文件
        /// </summary>
        public void CreateXmlFile_assetBundleVerify(string _savePath, List<AssetVersionVO> _list_vo)
        {
            FileInfo info = new FileInfo(_savePath);

            // Builds the whole manifest in memory before anything is written: an XML declaration,
            // the AssetVerify root, then one child per list item in list order. An empty list
            // still produces a file holding only an empty AssetVerify root.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", String.Empty);
            xmlDoc.AppendChild(node);
            XmlElement rootElement = xmlDoc.CreateElement("AssetVerify");
            xmlDoc.AppendChild(rootElement);
            for (int i = 0; i < _list_vo.Count; i++)
            {
                // Each entry is named by its key with an underscore prefix, so keys that start
                // with a digit still form legal XML element names. The readers below ignore this
                // entry name and match only the inner field names, so the primary_key child is
                // what carries the key back.
                XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, "_" + _list_vo[i].primary_key, null);

                CreateCustomNode(xmlDoc, childNode, "primary_key", _list_vo[i].primary_key);
                // Booleans are written as True or False and crc as decimal text; Convert.ToBoolean
                // and Convert.ToUInt32 in the readers parse these forms back.
                CreateCustomNode(xmlDoc, childNode, "isAssetsBundle", _list_vo[i].isAssetsBundle.ToString());
                CreateCustomNode(xmlDoc, childNode, "isEncrypted", _list_vo[i].isEncrypted.ToString());
                CreateCustomNode(xmlDoc, childNode, "isNeedCacheToLocal", _list_vo[i].isNeedCacheToLocal.ToString());
                CreateCustomNode(xmlDoc, childNode, "url_relative", _list_vo[i].url_relative);
                CreateCustomNode(xmlDoc, childNode, "isNativeStream", _list_vo[i].isNativeStream.ToString());
                CreateCustomNode(xmlDoc, childNode, "crc", _list_vo[i].crc.ToString());
                CreateCustomNode(xmlDoc, childNode, "str_hash128", _list_vo[i].str_hash128);

                rootElement.AppendChild(childNode);
            }
            try
            {
                // A save error, such as a bad path or missing permission, is only logged, so the
                // caller gets no sign that the file was not written.
                xmlDoc.Save(_savePath);

            }
            catch (Exception e)
            {
                Debug.Log("error----------->" + e.Message);
            }
        }
        /// <summary>
        /// Writes a manifest with exactly one entry. Save replaces any existing file at _savePath
        /// rather than adding to it.
        /// </summary>
        public void CreateXmlFile_assetBundleVerify(string _savePath, AssetVersionVO _vo)
        {
            FileInfo info = new FileInfo(_savePath);
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", String.Empty);
            xmlDoc.AppendChild(node);
            XmlElement rootElement = xmlDoc.CreateElement("AssetVerify");
            xmlDoc.AppendChild(rootElement);
            string key = "_" + _vo.primary_key;
            XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, "_" + key, null);

            CreateCustomNode(xmlDoc, childNode, "primary_key", _vo.primary_key);
            CreateCustomNode(xmlDoc, childNode, "isAssetsBundle", _vo.isAssetsBundle.ToString());
            CreateCustomNode(xmlDoc, childNode, "isEncrypted", _vo.isEncrypted.ToString());
            CreateCustomNode(xmlDoc, childNode, "isNeedCacheToLocal", _vo.isNeedCacheToLocal.ToString());
            CreateCustomNode(xmlDoc, childNode, "url_relative", _vo.url_relative);
            CreateCustomNode(xmlDoc, childNode, "isNativeStream", _vo.isNativeStream.ToString());
            CreateCustomNode(xmlDoc, childNode, "crc", _vo.crc.ToString());
            CreateCustomNode(xmlDoc, childNode, "str_hash128", _vo.str_hash128);

            rootElement.AppendChild(childNode);
            try
            {
                xmlDoc.Save(_savePath);

            }
            catch (Exception e)
            {
                Debug.Log("error----------->" + e.Message);
            }
        }

        /// <summary>
        /// Reads a manifest into a single AssetVersionVO. Fields from every entry are written into
        /// the same object in document order, so with several entries each field ends up holding
        /// the last value seen. Fields missing from the file keep whatever a new AssetVersionVO
        /// holds.
        /// </summary>
        public AssetVersionVO GetAssetBundleVersionVOByXmlFile(string _xmlPath)
        {
            AssetVersionVO vo = new AssetVersionVO();
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true; //忽略文档里面的注释
            using (XmlReader reader = XmlReader.Create(_xmlPath, settings))
            {
                xmlDoc.Load(reader);
            }
            // SelectSingleNode returns null when the root is not AssetVerify, and reading
            // ChildNodes then throws NullReferenceException. The foreach casts every child to
            // XmlElement, so a text node directly under the root throws InvalidCastException;
            // comments never appear because the reader settings skip them.
            XmlNodeList root_NodeList = xmlDoc.SelectSingleNode("AssetVerify").ChildNodes;
            foreach (XmlElement child_xmlElement in root_NodeList)
            {
                //遍历 每一个子节点_KV01500_AXTER_DT
                foreach (XmlElement item in child_xmlElement.ChildNodes)
                {
                    // Element names the switch does not know are ignored. A value that Convert
                    // cannot parse, such as empty text for a boolean or for crc, throws
                    // FormatException.
                    switch (item.Name)
                    {
                        case "primary_key": vo.primary_key = item.InnerText; break;
                        case "isAssetsBundle": vo.isAssetsBundle = Convert.ToBoolean(item.InnerText); break;
                        case "isEncrypted": vo.isEncrypted = Convert.ToBoolean(item.InnerText); break;
                        case "isNeedCacheToLocal": vo.isNeedCacheToLocal = Convert.ToBoolean(item.InnerText); break;
                        case "url_relative": vo.url_relative = item.InnerText; break;
                        case "isNativeStream": vo.isNativeStream = Convert.ToBoolean(item.InnerText); break;
                        case "crc": vo.crc = Convert.ToUInt32(item.InnerText); break;
                        case "str_hash128": vo.str_hash128 = item.InnerText; break;
                    }
                }
            }
            return vo;
        }

        /// <summary>
        /// Parses the same way as the method above, but creates a fresh AssetVersionVO for each
        /// entry and keys it by the text of its primary_key child.
        /// </summary>
        public Dictionary<string, AssetVersionVO> GetAssetBundleVersionVODicByXmlFile(string _xmlPath)
        {
            Dictionary<string, AssetVersionVO> dic = new Dictionary<string, AssetVersionVO>();
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true; //忽略文档里面的注释
            using (XmlReader reader = XmlReader.Create(_xmlPath, settings))
            {
                xmlDoc.Load(reader);
            }
            XmlNodeList root_NodeList = xmlDoc.SelectSingleNode("AssetVerify").ChildNodes;
            foreach (XmlElement child_xmlElement in root_NodeList)
            {
                AssetVersionVO vo = new AssetVersionVO();
                //遍历 每一个子节点_KV01500_AXTER_DT
                foreach (XmlElement item in child_xmlElement.ChildNodes)
                {
                    switch (item.Name)
                    {
                        case "primary_key": vo.primary_key = item.InnerText; break;
                        case "isAssetsBundle": vo.isAssetsBundle = Convert.ToBoolean(item.InnerText); break;
                        case "isEncrypted": vo.isEncrypted = Convert.ToBoolean(item.InnerText); break;
                        case "isNeedCacheToLocal": vo.isNeedCacheToLocal = Convert.ToBoolean(item.InnerText); break;
                        case "url_relative": vo.url_relative = item.InnerText; break;
                        case "isNativeStream": vo.isNativeStream = Convert.ToBoolean(item.InnerText); break;
                        case "crc": vo.crc = Convert.ToUInt32(item.InnerText); break;
                        case "str_hash128": vo.str_hash128 = item.InnerText; break;
                    }
                }
                // Dictionary.Add throws ArgumentException if two entries share the same
                // primary_key.
                dic.Add(vo.primary_key, vo);
            }
            return dic;
        }

        /// <summary>
        /// Returns every child of the Address root as a name-to-text map, with the text trimmed.
        /// When a name occurs twice, the first value is kept. Any node type is accepted here,
        /// because this loop does not cast to XmlElement.
        /// </summary>
        public Dictionary<string, string> GetIPDicFromByXmlFile(string _xmlPath)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true; //忽略文档里面的注释
            using (XmlReader reader = XmlReader.Create(_xmlPath, settings))
            {
                xmlDoc.Load(reader);
            }
            XmlNode IPNode = xmlDoc.SelectSingleNode("Address");
            foreach (XmlNode item in IPNode.ChildNodes)
            {
                if (!dic.ContainsKey(item.Name.Trim()))
                {
                    dic.Add(item.Name.Trim(), item.InnerText.Trim());
                }
            }
            return dic;
        }

        /// <summary>
        /// 获取Address节点下登入地址的值
        /// </summary>
        public string GetIPFromByXmlFile(string _xmlPath)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            XmlDocument xmlDoc = new XmlDocument();
            // This reader keeps comments, so a comment under Address becomes an entry keyed
            // #comment. That entry does not affect the lookup below.
            using (XmlReader reader = XmlReader.Create(_xmlPath))
            {
                xmlDoc.Load(reader);
            }
            XmlNode IPNode = xmlDoc.SelectSingleNode("Address");
            foreach (XmlNode item in IPNode.ChildNodes)
            {
                if (!dic.ContainsKey(item.Name.Trim()))
                {
                    dic.Add(item.Name.Trim(), item.InnerText.Trim());
                }
            }
            // Throws KeyNotFoundException when no child of Address is named 登入地址.
            return dic["登入地址"];
        }

        /// <summary>
        /// 将IP写入Address节点下的登入地址
        /// </summary>
        public void SetIPWriteToXmlFile(string _savePath, string _IP)
        {
            // Rewrites the file in place: it loads the file, replaces the text of every child
            // named 登入地址 (every match, not just the first) with _IP, and saves back to the same
            // path.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Comments are skipped on load, so they are not written back on save.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true; //忽略文档里面的注释
            using (XmlReader reader = XmlReader.Create(_savePath, settings))
            {
                xmlDoc.Load(reader);
            }
            XmlNodeList IPNodeList = xmlDoc.SelectSingleNode("Address").ChildNodes;
            foreach (XmlNode item in IPNodeList)
            {
                // The cast throws if Address has a text child directly under it; comments are
                // skipped by the reader settings above.
                XmlElement itemElement = (XmlElement)item;
                if (item.Name.Equals("登入地址"))
                {
                    // Setting InnerText replaces all existing children of the element with a
                    // single text node.
                    itemElement.InnerText = _IP;
                }
            }
            try
            {
                // As in the manifest writers, a failed save is only logged.
                xmlDoc.Save(_savePath);
            }
            catch (Exception e)
            {
                Debug.Log("error----------->" + e.Message);
            }
        }

        /// <summary>
        /// Merges asset entries into StreamingAssets/Config/ScreenName.xml. Each child of the
        /// ScreenName root is an entry whose screenPr child holds an asset key. For each VO, every
        /// entry whose screenPr matches gets six fields updated or added; when nothing matches, a
        /// new id entry is appended. The whole document is edited in memory and saved once at the
        /// end.
        /// </summary>
        public void OnChangeScenceXml(List<AssetVersionVO> versionVoList)
        {
            string _savePath = Application.streamingAssetsPath + "/Config/ScreenName.xml";
            if (File.Exists(_savePath))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                // The file is loaded without the comment-skipping reader, so a comment under
                // ScreenName or inside an entry makes the XmlElement casts below throw
                // InvalidCastException.
                xmlDoc.Load(_savePath);
                // ChildNodes is a live list, so entries appended while handling earlier VOs are
                // visible to later ones.
                XmlNodeList screenNameCol = xmlDoc.SelectSingleNode("ScreenName").ChildNodes;
                for (int i = 0; i < versionVoList.Count; i++)
                {
                    // The per-entry child lists are rebuilt for each VO. Index k in this list
                    // equals the entry's position under ScreenName, and that index is written as
                    // its id_mk.
                    List<XmlNodeList> screenNameColId_mk = new List<XmlNodeList>();
                    foreach (XmlElement screenNameIdNode in screenNameCol)
                    {
                        screenNameColId_mk.Add(screenNameIdNode.ChildNodes);
                    }
                    bool isExist = false;
                    for (int k = 0; k < screenNameColId_mk.Count; k++)
                    {
                        foreach (XmlElement screenNameItem in screenNameColId_mk[k])
                        {
                            // Only entries whose screenPr text equals the key exactly are updated.
                            // If several entries match, each one is updated using its own index.
                            if (screenNameItem.Name.Equals("screenPr") && screenNameItem.InnerText.Equals(versionVoList[i].primary_key))
                            {
                                isExist = true;
                                int crcIndex = 0;
                                int hashCodeIndex = 0;
                                int id_mkForeachIndex = 0;
                                int screenTypeForeachIndex = 0;
                                int screenNameUIForeachIndex = 0;
                                int screenPrForeachIndex = 0;
                                // Each of the six loops below follows one pattern. It walks the
                                // entry's children while counting them. If it finds the first
                                // child with the wanted name, it overwrites that child and stops.
                                // If it reaches the last child without a match, it appends a new
                                // child with that name and stops. The name check runs before the
                                // count check, so a match on the last child is overwritten rather
                                // than duplicated.
                                foreach (XmlElement item in screenNameColId_mk[k])
                                {
                                    id_mkForeachIndex += 1;
                                    if (item.Name.Equals("id_mk"))
                                    {
                                        // id_mk is the entry's zero-based position among
                                        // ScreenName's children; for the third entry, k is 2.
                                        item.InnerText = k.ToString();
                                        break;
                                    }

                                    if (id_mkForeachIndex == screenNameColId_mk[k].Count)
                                    {
                                        XmlNode parentNode = screenNameItem.ParentNode;
                                        CreateCustomNode(xmlDoc, parentNode, "id_mk", k.ToString());
                                        break;
                                    }
                                }
                                foreach (XmlElement item in screenNameColId_mk[k])
                                {
                                    screenTypeForeachIndex += 1;
                                    if (item.Name.Equals("screenType"))
                                    {
                                        // screenType is the key's text before the first
                                        // case-sensitive "kV", followed by kV变电站. For example, key
                                        // "110kV_A" gives "110kV变电站", while a key with no "kV" (an
                                        // upper-case "KV" does not count) gives "0kV变电站".
                                        if (versionVoList[i].primary_key.IndexOf("kV") == -1)
                                        {
                                            item.InnerText = "0kV变电站";
                                        }
                                        else
                                        {
                                            item.InnerText = versionVoList[i].primary_key.Substring(0, versionVoList[i].primary_key.IndexOf("kV")) + "kV变电站";
                                        }
                                        
                                        break;
                                    }

                                    if (screenTypeForeachIndex == screenNameColId_mk[k].Count)
                                    {
                                        XmlNode parentNode = screenNameItem.ParentNode;
                                        string _temp_screenName = string.Empty;

                                        if (versionVoList[i].primary_key.IndexOf("kV") == -1)
                                        {
                                            _temp_screenName = "0kV变电站";
                                        }
                                        else {
                                            _temp_screenName = versionVoList[i].primary_key.Substring(0, versionVoList[i].primary_key.IndexOf("kV")) + "kV变电站";
                                        }
                                        
                                        CreateCustomNode(xmlDoc, parentNode, "screenType", _temp_screenName);
                                        break;
                                    }
                                }

                                foreach (XmlElement item in screenNameColId_mk[k])
                                {
                                    screenNameUIForeachIndex += 1;
                                    if (item.Name.Equals("screenNameUI"))
                                    {
                                        // On update, screenNameUI is always reset to the literal
                                        // 手动输入, replacing whatever value it held.
                                        item.InnerText = "手动输入";
                                        break;
                                    }

                                    if (screenNameUIForeachIndex == screenNameColId_mk[k].Count)
                                    {
                                        XmlNode parentNode = screenNameItem.ParentNode;
                                        CreateCustomNode(xmlDoc, parentNode, "screenNameUI", "手动输入");
                                        break;
                                    }
                                }

                                foreach (XmlElement item in screenNameColId_mk[k])
                                {
                                    screenPrForeachIndex += 1;
                                    if (item.Name.Equals("screenPr"))
                                    {
                                        item.InnerText = versionVoList[i].primary_key;
                                        break;
                                    }

                                    if (screenPrForeachIndex == screenNameColId_mk[k].Count)
                                    {
                                        XmlNode parentNode = screenNameItem.ParentNode;
                                        CreateCustomNode(xmlDoc, parentNode, "screenPr", versionVoList[i].primary_key);
                                        break;
                                    }
                                }

                                // hashCode takes the VO's str_hash128 text and crc takes its
                                // decimal value, matching the fields written to the manifest.
                                foreach (XmlElement item in screenNameColId_mk[k])
                                {
                                    hashCodeIndex += 1;
                                    if (item.Name.Equals("hashCode"))
                                    {
                                        item.InnerText = versionVoList[i].str_hash128;
                                        break;
                                    }

                                    if (hashCodeIndex == screenNameColId_mk[k].Count)
                                    {
                                        XmlNode parentNode = screenNameItem.ParentNode;
                                        CreateCustomNode(xmlDoc, parentNode, "hashCode", versionVoList[i].str_hash128);
                                        break;
                                    }
                                }

                                foreach (XmlElement item in screenNameColId_mk[k])
                                {
                                    crcIndex += 1;
                                    if (item.Name.Equals("crc"))
                                    {
                                        item.InnerText = versionVoList[i].crc.ToString();
                                        break;
                                    }

                                    if (crcIndex == screenNameColId_mk[k].Count)
                                    {
                                        XmlNode parentNode = screenNameItem.ParentNode;
                                        CreateCustomNode(xmlDoc, parentNode, "crc", versionVoList[i].crc.ToString());
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // No entry had this key, so a new id element is built holding all six fields,
                    // in the same order the update branch uses.
                    if (!isExist)
                    {
                        XmlNode rootNode = xmlDoc.SelectSingleNode("ScreenName");
                        XmlElement id = xmlDoc.CreateElement("id");
                        XmlElement id_mk = xmlDoc.CreateElement("id_mk");
                        // id_mk is the child count before the new entry is appended, which is the
                        // index the new entry will have; with three entries already present it is
                        // "3".
                        id_mk.InnerText = rootNode.ChildNodes.Count.ToString();
                        XmlElement screenType = xmlDoc.CreateElement("screenType");

                        string _temp_screenName = string.Empty;

                        Debug.Log("------------------------->" + versionVoList[i].primary_key.IndexOf("kV"));
                        if (versionVoList[i].primary_key.IndexOf("kV") == -1)
                        {
                            _temp_screenName = "0kV变电站";
                        }
                        else {
                            _temp_screenName = versionVoList[i].primary_key.Substring(0, versionVoList[i].primary_key.IndexOf("kV")) + "kV变电站";
                        }

                        screenType.InnerText = _temp_screenName;
                        XmlElement screenNameUI = xmlDoc.CreateElement("screenNameUI");
                        screenNameUI.InnerText = "手动输入";
                        XmlElement screenPr = xmlDoc.CreateElement("screenPr");
                        screenPr.InnerText = versionVoList[i].primary_key;
                        XmlElement hashCode = xmlDoc.CreateElement("hashCode");
                        hashCode.InnerText = versionVoList[i].str_hash128;
                        XmlElement crc = xmlDoc.CreateElement("crc");
                        crc.InnerText = versionVoList[i].crc.ToString();
                        id.AppendChild(id_mk);
                        id.AppendChild(screenType);
                        id.AppendChild(screenNameUI);
                        id.AppendChild(screenPr);
                        id.AppendChild(hashCode);
                        id.AppendChild(crc);
                        rootNode.AppendChild(id);
                        xmlDoc.AppendChild(rootNode);
                    }
                }
                // The document is saved once, after all VOs are processed. Unlike the other
                // writers, a failed save is not caught and propagates to the caller.
                xmlDoc.Save(_savePath);
            }
            else
            {
                // A missing file is only logged; nothing is created.
                Debug.LogError("-------------------------->场景XML路径不存在");
            }
        }

    }
}
