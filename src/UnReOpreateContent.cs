using UnityEngine;

/// <summary>
/// unity de 操作命令上下文
/// </summary>
public class UnReOpreateContent
{
    /// <summary>
    /// 上下文的唯一标识
    /// </summary>
    public string m_obj_elemObjUniqueName;

    /// <summary>
    /// 上下文反射对象构造函数
    /// </summary>
    /// <param name="_obj_elemObjUniqueName">标识</param>
    public UnReOpreateContent(string _obj_elemObjUniqueName)
    {
        this.m_obj_elemObjUniqueName = _obj_elemObjUniqueName;
    }

    /// <summary>
    /// 根据标识 获得当前
    /// 状态的待操作变量
    /// </summary>
    /// <returns></returns>
    public Transform GetCurrent_m_obj()
    {
        GameObject elem = GameObject.Find(m_obj_elemObjUniqueName);
        if (elem)
        {
            return elem.transform;
        }
        return null;
    }

}
