using UnityEngine;


/// <summary>
/// 默认
/// </summary>
public interface IAdaptor
{
    /// <summary>
    /// The object this adaptor wraps, which can be read and replaced.
    /// </summary>
    object Adaptee{get;set;}
}
