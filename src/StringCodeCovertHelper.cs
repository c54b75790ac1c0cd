/*
 * Singleton with string helpers: thin wrappers over Unity's WWW URL escaping and unescaping, and
 * two methods that round-trip a string through UTF-8 bytes.
 */
using UnityEngine;
using System.Text;

public class StringCodeCovertHelper
{
    private static StringCodeCovertHelper _instance = new StringCodeCovertHelper();

    private StringCodeCovertHelper()
    {
    }

    public static StringCodeCovertHelper Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// UrlEncode : 把字符串转化成以百分为头的16进制字符编码
    /// </summary>
    /// <param name="str"></param>
    /// <param name="encoding">如果是utf8 直接传进来encoding.utf8</param>
    /// <returns></returns>
    public string UrlEncode_EscapeURL(string str, System.Text.Encoding encoding)
    {
        // Use the same encoding here and in UrlDecode_UnEscapeURL to get the original text back.
        return WWW.EscapeURL(str, encoding);
    }

    /// <summary>
    /// UrlDecode : 转化成正常显示 以百分号为头的16进制编码 显示成中文字符
    /// </summary>
    /// <param name="str"></param>
    /// <param name="encoding"></param>
    /// <returns></returns>
    public string UrlDecode_UnEscapeURL(string str, System.Text.Encoding encoding)
    {
        return WWW.UnEscapeURL(str, encoding);
    }

    public string Get_utf8NoBom(string _str)
    {
        Encoding utf8 = new UTF8Encoding(false);
        // GetBytes never writes a byte order mark, so this and Get_utf8 give the same result; the
        // round trip returns the input unchanged, except that unpaired surrogate characters become
        // U+FFFD.
        return utf8.GetString(utf8.GetBytes(_str));
    }

    public string Get_utf8(string _str)
    {
        System.Text.UTF8Encoding u8 = new System.Text.UTF8Encoding();
        return u8.GetString(u8.GetBytes(_str));
    }
}
