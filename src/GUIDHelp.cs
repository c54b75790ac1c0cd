/*
 * Produces random GUID strings through a shared instance built in the static constructor. A new
 * value is drawn again whenever the result already appears in an optional list of strings to
 * avoid.
 */
using UnityEngine;
using System.Collections.Generic;
using System;




    /// <summary>
    /// 生成GUID
    /// </summary>
    public class GUIDHelp
    {

        static GUIDHelp _instance;

        static GUIDHelp()
        {
            _instance = new GUIDHelp();
        }
        GUIDHelp()
        {

        }
        public static GUIDHelp Instance
        {
            get
            {
                return _instance;
            }
        }
        public string GetGUIDByRecursionFromExcludeStrList(List<string> _listExcludeStr = null)
        {
            string guid = Guid.NewGuid().ToString("N");
            // Format "N" gives 32 hex digits without hyphens. With a null or omitted list no check
            // is made, and each collision recurses once more.
            if (_listExcludeStr != null && _listExcludeStr.Contains(guid))
            {
                guid = GetGUIDByRecursionFromExcludeStrList(_listExcludeStr);
            }
            return guid;
        }
    }
