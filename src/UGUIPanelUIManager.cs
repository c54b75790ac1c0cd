/*
 * Tracks open UI panels by a string key in one dictionary, opening them from Pool, parenting them
 * under the scene's 2D or 3D UI root and giving duplicates numbered keys such as Bag_1. Closing is
 * two-step: a key is queued in the trash list, then ResetActivetyPanelUI destroys or recycles each
 * queued panel, removes its entry and unloads unused assets. Freeze and unfreeze only toggle a
 * panel's active state and its isInfreezeHiding flag, leaving the entry in place. The PanelUI_Base
 * component on each panel supplies the key, clone, recycle, 2D and system-quit settings that steer
 * these steps.
 */
using UnityEngine;
using System.Collections.Generic;
using LogicEngine.Scene;

public class UGUIPanelUIManager
{
    #region 静态
    /// <summary>
    /// Builds the single instance when the class is first used; the private constructor keeps other
    /// code from creating more.
    /// </summary>
    static UGUIPanelUIManager ()
    {
        _instance = new UGUIPanelUIManager();
    }
    
    private static UGUIPanelUIManager _instance;
    /// <summary>
    /// 单例对象
    /// </summary>
    public static UGUIPanelUIManager instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    #region 枚举
    /// <summary>
    /// 动画方式
    /// </summary>
    public enum AniType
    {
        /// <summary>
        /// 不带动画
        /// </summary>
        None,
        /// <summary>
        /// 弹出
        /// </summary>
        PopUp,
        RightInto,
        LeftInto
    }
    
    /// <summary>
    /// 窗口显示深度
    /// </summary>
    public enum DepthType
    {
        //大部分情况都使用这种深度
        NormalPanel,
        NetExcTip,
        SystemTip
    }
    #endregion
    #region 属性
    /// <summary>
    /// 存活窗口
    /// </summary>
    public Dictionary<string, GameObject> dic_activityPanelUI = new Dictionary<string, GameObject>();
    /// <summary>
    /// 待移除的窗口
    /// </summary>
    private List<string> list_trashPanelUIName = new List<string>();
    #endregion
    #region 私有变量
    /// <summary>
    /// Scratch reference that most methods reuse for the last PanelUI_Base they read; it carries no
    /// meaning from one call to the next.
    /// </summary>
    private PanelUI_Base scri_PanelUI_Base;
    #endregion
    #region 构造
    private UGUIPanelUIManager()
    {
        
    }
    #endregion
    #region 方法
    //调用这个方法 注意在新的场景中 调用这个清一下 否则get不到场景hierarchy的gameobject
    /// <summary>
    /// 清理缓存
    /// </summary>
    public void ResetData()
    {
        // Only forgets the entries: the panel GameObjects are neither destroyed nor recycled, and
        // names already queued for closing are dropped without being processed.
        dic_activityPanelUI.Clear();
        list_trashPanelUIName.Clear();
        scri_PanelUI_Base = null;
    }
    
    /// <summary>
    /// 某个相关的ui是不是正在显示
    /// </summary>
    /// <param name="namePath"></param>
    /// <param name="includeHide">包括外部ui因为显示而隐藏导致的相关ui的隐藏</param>
    /// <returns></returns>
    public bool IsPanelShow(string namePath, bool includeHide = false)
    {
        // Strips any folder part, so "UI/Bag" is looked up as "Bag"; a path without '/' gives
        // index -1 and keeps the whole string.
        string name = namePath.Substring(namePath.LastIndexOf('/') + 1);
        
        // Numbered copies such as "Bag_1" also count for "Bag", but "BagShop" does not.
        foreach(string key in dic_activityPanelUI.Keys)
        {
            // With includeHide, a live entry counts even while deactivated, for example after
            // FreezeHideUIPanel; otherwise it must also be activeSelf.
            if(includeHide)
            {
                if(IsPanelKey(key, name) && dic_activityPanelUI[key] != null)
                {
                    return true;
                }
            }
            else
            {
                if(IsPanelKey(key, name) && dic_activityPanelUI[key] != null && dic_activityPanelUI[key].activeSelf)
                {
                    return true;
                }
            }
            
        }
        return false;
    }
    
    /// <summary>
    /// 冻结显示
    /// </summary>
    /// <param name="pureName"></param>
    /// <returns>自身ui标签名</returns>
    public string FreezeHideUIPanel(string pureName)
    {
        string tip = string.Empty;
        if(pureName == string.Empty)
        {
            return string.Empty;
        }
        // Only the exact key is frozen, not its numbered copies, and a panel already queued for
        // closing is left alone.
        if(dic_activityPanelUI.ContainsKey(pureName) && !list_trashPanelUIName.Contains(pureName))
        {
            GameObject upObj = dic_activityPanelUI[pureName];
            
            if(upObj != null)
            {
                // When the panel has no PanelUI_Base it is still hidden, but the returned key
                // stays empty.
                scri_PanelUI_Base = upObj.GetComponent<PanelUI_Base>();
                if(scri_PanelUI_Base != null)
                {
                    tip = scri_PanelUI_Base.selfKeyName;
                    scri_PanelUI_Base.isInfreezeHiding = true;
                }
                upObj.SetActive(false);
            }
        }
        return tip;
    }
    
    /// <summary>
    /// 解冻显示
    /// </summary>
    /// <param name="pureName"></param>
    /// <returns></returns>
    public GameObject UnfreezeUIPanel(string pureName)
    {
        GameObject result = null;
        // Unlike freezing, this reactivates the exact key and every numbered copy; when several
        // match, the last one visited in dictionary order is returned.
        foreach(string key in dic_activityPanelUI.Keys)
        {
            if(IsPanelKey(key, pureName) && dic_activityPanelUI[key] != null)
            {
                result = dic_activityPanelUI[key];
                
                if(result != null)
                {
                    result.SetActive(true);
                    scri_PanelUI_Base = result.GetComponent<PanelUI_Base>();
                    if(scri_PanelUI_Base != null)
                    {
                        scri_PanelUI_Base.isInfreezeHiding = false;
                    }
                }
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// 调用UI显示（只负责判断显示上层的UI）
    /// </summary>
    /// <param name="path">ui路径</param>
    /// <returns></returns>
    public GameObject ShowUIPanel(string path, bool _scaleOneUnit = true)
    {
        // Vector3.zero places the panel at its parent's origin.
        return _showUIPanel(path, Vector3.zero, _scaleOneUnit);
    }
    
    /// <summary>
    /// 调用UI显示（只负责判断显示上层的UI）
    /// </summary>
    /// <param name="path">ui路径</param>
    /// <param name="localPos">初始坐标</param>
    /// <returns></returns>
    public GameObject ShowUIPanel(string path, Vector3 localPos, bool _scaleOneUnit = true)
    {
        return _showUIPanel(path, localPos, _scaleOneUnit);
    }
    
    
    /// <summary>
    /// 关闭ui
    /// </summary>
    /// <param name="upObj"></param>
    public void CloseUIPanel(GameObject upObj)
    {
        if(upObj != null)
        {
            // Panels are closed by the key stored in selfKeyName, so a GameObject without
            // PanelUI_Base is not closed here.
            PanelUI_Base scri = upObj.GetComponent<PanelUI_Base>();
            if(scri != null)
            {
                CloseUIPanel(scri.selfKeyName);
            }
        }
    }
    
    private void CloseUIPanel(string name)
    {
        if(name == string.Empty)
        {
            return;
        }
        // The trash check keeps a second close of the same key from queuing it twice before it is
        // processed.
        if(dic_activityPanelUI.ContainsKey(name) && !list_trashPanelUIName.Contains(name))
        {
            list_trashPanelUIName.Add(name);
            ResetActivetyPanelUI();
        }
    }
    
    /// <summary>
    /// 是否存在需要登录和角色信息的系统才能退出
    /// </summary>
    /// <returns></returns>
    public bool ExsistAnySystemToQuitPanel()
    {
        bool result = false;
        // Iterates a copy of the values and does not stop at the first match, so the result is
        // true if any live panel has isSystemQuit set.
        List<GameObject> _panelList = new List<GameObject>(dic_activityPanelUI.Values);
        for(int i = 0; i < _panelList.Count; i++)
        {
            if(_panelList[i] != null)
            {
                // A panel without PanelUI_Base is not a system quit panel.
                scri_PanelUI_Base = _panelList[i].GetComponent<PanelUI_Base>();
                if(scri_PanelUI_Base != null && scri_PanelUI_Base.isSystemQuit)
                {
                    result = true;
                }
            }
        }
        return result;
    }
    #region 私有方法
    
    private GameObject _showUIPanel(string path, Vector3 localPos, bool _scaleOneUnit)
    {
        if(string.IsNullOrEmpty(path))
        {
            return null;
        }
        
        // The pooled object's name, not the path, becomes the base key.
        GameObject obj = Pool.instance.GET_PARA_name(path, null, false);
        
        string newName = obj.name;
        
        scri_PanelUI_Base = obj.GetComponent<PanelUI_Base>();
        if(scri_PanelUI_Base != null)
        {
            // A second open of the same name gets a numbered key and is marked as a clone; with
            // Bag and Bag_1 already open, GetOrderNum returns 2 and the key becomes Bag_2.
            if(dic_activityPanelUI.ContainsKey(newName))
            {
                newName = newName + "_" + GetOrderNum(newName);
                scri_PanelUI_Base.isClonePanel = true;
            }
            scri_PanelUI_Base.selfKeyName = newName;
            scri_PanelUI_Base.call_back_closeSelf = CloseUIPanel;
            
            // is2DUI chooses which scene UI root becomes the parent.
            if(scri_PanelUI_Base.is2DUI)
            {
                obj.transform.SetParent(LogicScene.Instance.uiRoot2D);
            }
            else
            {
                obj.transform.SetParent(LogicScene.Instance.uiRoot3D);
            }
            
            // SetParent keeps the world transform by default, which can change localScale; this
            // resets it to one.
            if(_scaleOneUnit)
            {
                obj.transform.localScale = Vector3.one;
            }
            // Objects with a RectTransform are placed by anchoredPosition3D, relative to their
            // anchors; others by plain localPosition.
            if(obj.GetComponent<RectTransform>())
            {
                obj.GetComponent<RectTransform>().anchoredPosition3D = localPos;
            }
            else
            {
                obj.transform.localPosition = localPos;
            }
        }
        else if(dic_activityPanelUI.ContainsKey(newName))
        {
            // A copy of a panel without PanelUI_Base gets the same number suffix.
            newName = newName + "_" + GetOrderNum(newName);
        }
        // Renaming the GameObject to its key keeps obj.name and the dictionary key equal; the
        // numbering above keeps Add from meeting a key that is already taken.
        obj.name = newName;
        
        //添加记录
        dic_activityPanelUI.Add(obj.name, obj);
        
        return obj;
    }
    
    /// <summary>
    /// 重整需要关闭的ui 防止重复
    /// </summary>
    private void ResetActivetyPanelUI()
    {
        // Every queued name is a key here, because CloseUIPanel checks ContainsKey before queuing;
        // the entry is removed even when its GameObject is already gone.
        for(int i = 0; i < list_trashPanelUIName.Count; i++)
        {
            if(dic_activityPanelUI[list_trashPanelUIName[i]] != null)
            {
                scri_PanelUI_Base = dic_activityPanelUI[list_trashPanelUIName[i]].GetComponent<PanelUI_Base>();
                if(scri_PanelUI_Base != null)
                {
                    // Numbered copies are destroyed even when recyclable; only an original with
                    // isRecyclerType goes back to Pool.
                    if(scri_PanelUI_Base.isClonePanel)
                    {
                        GameObject.Destroy(dic_activityPanelUI[list_trashPanelUIName[i]]);
                    }
                    else if(scri_PanelUI_Base.isRecyclerType)
                    {
                        Pool.instance.Recycle(dic_activityPanelUI[list_trashPanelUIName[i]]);
                    }
                    else
                    {
                        GameObject.Destroy(dic_activityPanelUI[list_trashPanelUIName[i]]);
                    }
                }
                else
                {
                    //默认移除的ui
                    GameObject.Destroy(dic_activityPanelUI[list_trashPanelUIName[i]]);
                }
            }
            dic_activityPanelUI.Remove(list_trashPanelUIName[i]);
        }
        list_trashPanelUIName.Clear();
        
        // Once the panels are released, unused assets are unloaded and a full garbage collection
        // runs on every close.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    
    /// <summary>
    /// 键是该窗口本身或它的编号副本(name_1, name_2...)
    /// </summary>
    private bool IsPanelKey(string key, string name)
    {
        int num;
        // Matches the name itself or name_ followed by an integer: for Bag, both Bag and Bag_3
        // match, while BagShop and Bag_x do not.
        return key == name || (key.StartsWith(name + "_") && int.TryParse(key.Substring(name.Length + 1), out num));
    }
    
    /// <summary>
    /// 取得重名窗口的序号
    /// </summary>
    /// <param name="name"></param>
    /// <param name="times"></param>
    /// <returns></returns>
    private int GetOrderNum(string name, int times = 0)
    {
        // Recursively probes name, name_1, name_2 and so on, and returns the first count whose key
        // is free; 0 means the plain name is free.
        string key = name;
        if(times > 0)
        {
            key = name + "_" + times;
        }
        if(dic_activityPanelUI.ContainsKey(key))
        {
            times++;
            return GetOrderNum(name, times);
        }
        return times;
    }
    #endregion
    #endregion
}
