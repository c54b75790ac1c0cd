/*
 * Tests whether a response string has a loose expected shape by pattern matching, without parsing
 * it as JSON.
 */
using UnityEngine;
using System.Text.RegularExpressions;




    public class JsonHelp
    {
        private static JsonHelp _instance = new JsonHelp();

        public JsonHelp()
        {
        }
        public static JsonHelp instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// 是否是正常的json字符串。
        /// </summary>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public bool IsRegularJsonStr(string jsonStr)
        {
            // Matches when "Success" appears and "ErrorMsg" follows later on the same line,
            // because . excludes newlines. Text with the two reversed or split across lines fails,
            // and a null string throws.
            Regex reg = new Regex(@".*?Success.*?ErrorMsg.*?");
            return reg.IsMatch(jsonStr);
        }
    }
