using System;

/// <summary>
/// Description: 标签 (场景数据)
/// </summary>
public class TagConfig
{
	#region -- Field --
	
	#region - Enum -
	
	/// <summary>
    /// 游戏UI数据
    /// </summary>
    public enum TagName : int
    {
        //公共UI
        /// <summary>
        /// 游戏模块相关UI
        /// </summary>
        Tag_model,
    }
	
	#endregion - Enum -
	#endregion -- Field --
	
}
