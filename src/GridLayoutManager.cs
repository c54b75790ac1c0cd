/*
 * Keeps a vertical grid of data entries inside a Unity ScrollRect, but gives live GameObjects only
 * to entries whose laid-out position falls inside a band around the viewport. Init wraps the
 * caller's list into ItemInfo entries, LayoutItem assigns each entry a grid position and the
 * content height, and RefreshItemList clones the hidden template for entries in the band, destroys
 * clones outside it, and passes the shown entries, sorted by index, to the caller's callback.
 * After the first Init, drags on the viewport or scrollbar and mouse-wheel scrolling call
 * RefreshItemList once the content has moved more than a quarter of the viewport height. Init must
 * run before the other public methods, because it sets the column count, bounds and listeners that
 * layout and visibility depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class GridLayoutManager
{
    /// <summary>
    /// Called after each refresh with the shown entries in ascending index order, so the caller can
    /// fill each entry's clone from its data.
    /// </summary>
    public delegate void del_refeshItemData(List<GridLayoutManager.ItemInfo> showItemList);//刷新item回调
    private GameObject m_ItemBase_Clone = null;//模型
    /// <summary>
    /// Step between neighbouring cells: x is added per column, y is subtracted per row, so rows run
    /// downward from the template.
    /// </summary>
    private Vector2 itemPosOffsizeValue;
    private ScrollRect m_UIScrollView = null;//列表组件
    /// <summary>
    /// Columns per row; every layout and locate call divides by it, so it must be positive.
    /// </summary>
    private int m_FiexdColumnCount = 0;
    private int predictTotalRowCount = 0;
    /// <summary>
    /// Content height captured at construction and restored by ClearData.
    /// </summary>
    private float scrollContentHeightInit = 0;
    private float scrollContentHeight = 0f;//计算内容面板高度
    /// <summary>
    /// Set once in the first Init as panel y plus or minus the viewport height; IsHide widens them
    /// further by the cache multiple.
    /// </summary>
    private float m_TopBound, m_BottomBound;//视野区域最上边界和最下边界，用来判断元素位置是否出视野了.
    /// <summary>
    /// Content position when a drag or wheel scroll began; the distance from it is compared with
    /// sensibility_dragRefersh.
    /// </summary>
    private Vector3 m_BeginScrollPos;
    /// <summary>
    /// Becomes true in the first Init, so bounds and event listeners are set up only once per
    /// manager.
    /// </summary>
    private bool isRect = false;
    /// <summary>
    /// With a 400-high viewport, the band reaches 800 past each of m_TopBound and m_BottomBound.
    /// </summary>
    private float cacheMultipleRefresh = 2.0f;//缓存区域（ 即视野区域乘以这个倍数 =缓存区域 ）
    private float m_viewMargin = 0, m_space_row = 0, m_space_col = 0;//第一行和最后一行item 与 视野区域  行间距
    private List<ItemInfo> m_AllItemInfoList = new List<ItemInfo>();//所有数据List
    private List<ItemInfo> m_showItemList = new List<ItemInfo>();
    private del_refeshItemData callback_refeshItemData;
    private Action callback_PhalanxDecreasedClear;
    private GameObject scrollPanel = null;//遮罩容器.
    /// <summary>
    /// Content position recorded in the first Init; each later Init moves the content back here.
    /// </summary>
    private Vector3 startPos = Vector3.zero;//内容面板 初始位置
    /// <summary>
    /// Holds only the entries appended by the latest AddItemData call.
    /// </summary>
    private List<ItemInfo> newAddList = new List<ItemInfo>();
    /// <summary>
    /// A quarter of the viewport height; the content must move further than this before a scroll
    /// triggers a refresh.
    /// </summary>
    private float sensibility_dragRefersh = 0;//拖动刷新界面的灵敏度

    /// <summary>
    /// 几点需要注意，此方法参数： _viewportlRT与m_ItemBase_Clone都是scrollRect的第二层级
    /// 或者说： _viewportlRT与m_ItemBase_Clone都为scrollRect.content的子节点
    /// _viewportlRT是滑动遮罩层，必须符合这样的规范： 左上边界为0,右下边界为0  ...（包括锚点，pos，缩放系数，size设定）
    /// </summary>
    /// <param name="_scrollPanel"></param>
    /// <param name="_m_ItemBase_Clone"></param>
    public GridLayoutManager(GameObject _scrollPanel, GameObject _m_ItemBase_Clone, Vector2 _itemPosOffsizeValue)
    {
        scrollPanel = _scrollPanel;
        m_ItemBase_Clone = _m_ItemBase_Clone;
        itemPosOffsizeValue = _itemPosOffsizeValue;
        m_UIScrollView = scrollPanel.GetComponent<ScrollRect>();
        // Read before any layout changes the content size, so ClearData can return to it.
        scrollContentHeightInit = m_UIScrollView.content.sizeDelta.y;

        if (m_ItemBase_Clone != null)
        {
            // The template stays hidden; only its clones are activated.
            m_ItemBase_Clone.SetActive(false);
        }
    }
    public void Init<T>(int fiexdcolumncount, List<T> listDataT, del_refeshItemData _callback_pRefeshItemData)
    {
        // A null callback keeps the earlier one, so a repeated Init may pass null.
        if (_callback_pRefeshItemData != null)
        {
            callback_refeshItemData = _callback_pRefeshItemData;
        }

        if (isRect == false)
        {
            isRect = true;

            if (m_ItemBase_Clone.activeSelf == true)
            {
                m_ItemBase_Clone.SetActive(false);
            }
           
            if (m_UIScrollView != null)
            {
                RectTransform viewPortRT = scrollPanel.GetComponent<RectTransform>();
                if (viewPortRT != null)
                {
                    // Template at y -50 with height 80 gives |-50 + 40| = 10, used as the margin
                    // above the first row and below the last.
                    m_viewMargin = Mathf.Abs(m_ItemBase_Clone.transform.localPosition.y + m_ItemBase_Clone.GetComponent<RectTransform>().sizeDelta.y / 2f);

                    m_TopBound = scrollPanel.transform.localPosition.y + viewPortRT.sizeDelta.y;
                    m_BottomBound = scrollPanel.transform.localPosition.y - viewPortRT.sizeDelta.y;
                    sensibility_dragRefersh = viewPortRT.sizeDelta.y / 4f;
                    // Viewport and vertical scrollbar share the same begin and end handlers, so
                    // the ScrollRect needs a vertical scrollbar assigned.
                    UGUIEventTriggerListener.Get(viewPortRT.gameObject).OnBenginDrag = Process_OnBeginDrag;
                    UGUIEventTriggerListener.Get(viewPortRT.gameObject).OnEndDraging = Process_OnEndDrag;
                    UGUIEventTriggerListener.Get(m_UIScrollView.verticalScrollbar.gameObject).OnBenginDrag = Process_OnBeginDrag;
                    UGUIEventTriggerListener.Get(m_UIScrollView.verticalScrollbar.gameObject).OnEndDraging = Process_OnEndDrag;
                    // Mouse-wheel scrolling has no drag events, so it is tracked through value
                    // changes instead.
                    m_UIScrollView.onValueChanged.AddListener(Callback_OnValueChanged);
                }
                startPos = m_UIScrollView.content.transform.localPosition;
            }
        }

        m_FiexdColumnCount = fiexdcolumncount;
        predictTotalRowCount = 0;

        // Clones of the old data are destroyed before the entries are replaced.
        for (int i = 0; i < m_AllItemInfoList.Count; i++)
        {
            if (m_AllItemInfoList[i].gameObj != null)
            {
                GameObject.Destroy(m_AllItemInfoList[i].gameObj);
            }
        }
        m_AllItemInfoList.Clear();
        m_showItemList.Clear();
        for (int i = 0; i < listDataT.Count; i++)
        {
            ItemInfo _tempInfo = new ItemInfo();
            _tempInfo.data = listDataT[i];
            _tempInfo.index = i;
            _tempInfo.gameObj = null;
            m_AllItemInfoList.Add(_tempInfo);
        }

        // The content is moved back to its start before ResetPhalanx, so visibility is judged from
        // the top of the list.
        m_UIScrollView.content.transform.localPosition = startPos;
         
        ResetPhalanx();
    }

    /// <summary>
    /// 清楚指定索引的数据Item,刷新phlanx
    /// </summary>
    /// <param name="_listIndex"></param>
    /// <param name="_callback_PhalanxDecreasedClear"></param>
    public void DecreaseAndResetPhalanxPanelByIndexList(List<int> _listIndex,Action _callback_PhalanxDecreasedClear)
    {
        //所有对象回收
        for (int i = 0; i < m_AllItemInfoList.Count; i++)
        {
            // Each clone goes back to the pool and its reference is cleared, so the refresh below
            // makes fresh clones for the remaining entries.
            if (m_AllItemInfoList[i].gameObj != null)
            {
                Pool.instance.Recycle(m_AllItemInfoList[i].gameObj);
                m_AllItemInfoList[i].gameObj = null;
            }
        }
        // Indices are applied in the given order and each removal shifts later entries down: [2,3]
        // on five entries removes the original entries 2 and 4. Indices at or past the current
        // count are skipped.
        for (int i = 0; i < _listIndex.Count; i++)
        {
            if (_listIndex[i] < m_AllItemInfoList.Count)
            {
                m_AllItemInfoList.RemoveAt(_listIndex[i]);
                // Once the list is empty no later non-negative index passes the check, so the
                // callback fires at most once.
                if (m_AllItemInfoList.Count == 0)
                {
                    if (_callback_PhalanxDecreasedClear != null)
                    {
                        _callback_PhalanxDecreasedClear.Invoke();
                    }
                }
            }
        }
        m_showItemList.Clear();
        // Relayout places the remaining entries by their new list position.
        ResetPhalanx();
    }

    public void LocateToSpecifiedItemArea(int _specifiedElemIndex)
    {
        // Example with 3 columns and 10 rows: element 7 is in row 2, giving 3/10 = 0.3, then 0.7,
        // plus half a row's share 0.05, for a scrollbar value of 0.75.
        int _specifiedRow = _specifiedElemIndex / m_FiexdColumnCount;
        float _tmpValue = (float)(_specifiedRow + 1) / predictTotalRowCount;
        _tmpValue = 1.0f - _tmpValue;
        _tmpValue = _tmpValue + 1.0f / predictTotalRowCount / 2f;
        m_UIScrollView.verticalScrollbar.value = _tmpValue;
        RefreshItemList();
    }

    /// <summary>
    /// 增加新数据到尾部.
    /// </summary>
    /// <param name="newDataList"></param>
    public void AddItemData(List<System.Object> newDataList)
    {
        // A null list is ignored.
        if (newDataList == null)
        { return; }
        newAddList.Clear();
        int oldCount = m_AllItemInfoList.Count;
        // The list is read as the full data set: only entries past the current count are appended,
        // so 15 items over 10 existing adds items 10 to 14.
        for (int j = oldCount; j < newDataList.Count; j++)
        {
            ItemInfo _tempInfo = new ItemInfo();
            _tempInfo.data = newDataList[j];
            _tempInfo.index = j;
            _tempInfo.gameObj = null;
            m_AllItemInfoList.Add(_tempInfo);

            newAddList.Add(_tempInfo);
        }
        // Only the new entries are laid out and the height updated; their clones appear on the
        // next refresh.
        AddLayoutItem(oldCount);
    }

    public void ClearData()
    {
        for (int i = 0; i < m_AllItemInfoList.Count; i++)
        {
            if (m_AllItemInfoList[i].gameObj != null)
            {
                GameObject.Destroy(m_AllItemInfoList[i].gameObj);
            }
        }
        m_AllItemInfoList.Clear();
        m_showItemList.Clear();
        // Content height returns to its constructed value, and the callback is dropped, so a later
        // Init must pass a callback again.
        m_UIScrollView.content.sizeDelta = new Vector2(m_UIScrollView.content.sizeDelta.x, scrollContentHeightInit);

        callback_refeshItemData = null;
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    /// <summary>
    /// Returns true when each shown clone sits at its laid-out position, and also when nothing is
    /// shown.
    /// </summary>
    public bool ActivedItemAllInOrderPos()
    {
        var result = true;
        for (int j = 0; j < m_showItemList.Count; j++)
        {
            if (m_showItemList[j].localpostion != m_showItemList[j].gameObj.transform.localPosition)
            {
                result = false;
            }
        }
        return result;
    }
    
    
    
    
    /// <summary>
    /// Handles mouse-wheel scrolling only: the first wheel change records the start, and later
    /// wheel changes refresh once the movement exceeds the sensibility, then start a new
    /// measurement.
    /// </summary>
    private void Callback_OnValueChanged(Vector2 _v2)
    {
        if (scrolingBegan == false)
        { 
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            {
                scrolingBegan = true;
                m_BeginScrollPos = m_UIScrollView.content.transform.localPosition;
            }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            float dis = Mathf.Abs(m_UIScrollView.content.transform.localPosition.y - m_BeginScrollPos.y);
            if (dis > sensibility_dragRefersh)
            {
                RefreshItemList();
                scrolingBegan = false;
            } 
        }
    }

    /// <summary>
    /// 是都开始拖动监听
    /// </summary>
    private bool scrolingBegan = false;
    private void Process_OnBeginDrag(GameObject pobj, PointerEventData _argData)
    {
        Process_OnBeginScrollView(); 
    }
    /// <summary>
    /// 监听内容面板的拖动结束事件
    /// </summary>
    /// <param name="pobj"></param>
    /// <param name="_argData"></param>
    private void Process_OnEndDrag(GameObject pobj, PointerEventData _argData)
    {
        Process_OnEndScrollView(); 
    }
    private void Process_OnBeginScrollView()
    {
        if (scrolingBegan == false)
        {
            scrolingBegan = true;
            m_BeginScrollPos = m_UIScrollView.content.transform.localPosition;
        }
    }
    private void Process_OnEndScrollView()
    {
        // A refresh needs both conditions below: the content is outside the widened band, and it
        // moved more than the sensibility since the start.
        float dis = Mathf.Abs(m_UIScrollView.content.transform.localPosition.y - m_BeginScrollPos.y);

        // Panel y 0, viewport 400 and multiple 2 give a band of -800 to 800 for the content's y.
        float t_TopBound = scrollPanel.transform.localPosition.y + scrollPanel.GetComponent<RectTransform>().sizeDelta.y * cacheMultipleRefresh;
        float t_BottomBound = scrollPanel.transform.localPosition.y - scrollPanel.GetComponent<RectTransform>().sizeDelta.y * cacheMultipleRefresh;
        if (m_UIScrollView.content.transform.localPosition.y > t_TopBound || m_UIScrollView.content.transform.localPosition.y < t_BottomBound)
        {
            if (dis > sensibility_dragRefersh)
            {
                scrolingBegan = false;
                RefreshItemList();
            }
        }
        // The start is reset to the current position whether or not a refresh ran.
        m_BeginScrollPos = m_UIScrollView.content.transform.localPosition;
    }

    /// <summary>
    /// client logic   compute num of items 都是 通过remove 或 add 来刷新施阿含重新排列
    /// </summary>
    private void RefreshItemList()
    {
        // Shown entries are rebuilt from scratch on each pass over all entries.
        m_showItemList.Clear();
        //所有item数据，要么显示要么设置为不可见
        //设置新显示一个obj的时候 复制一个model
        for (int i = 0; i < m_AllItemInfoList.Count; i++)
        {
            if (IsHide(m_AllItemInfoList[i]) == true)
            {
                if (m_AllItemInfoList[i].gameObj != null)
                {
                    GameObject.Destroy(m_AllItemInfoList[i].gameObj);
                    if (m_showItemList.Contains(m_AllItemInfoList[i]))
                    {
                        m_showItemList.Remove(m_AllItemInfoList[i]);
                    }
                }
            }
            else
            {
                if (m_AllItemInfoList[i].gameObj == null)
                {
                    GameObject _newItem =
                   GameObject.Instantiate(m_ItemBase_Clone);
                    _newItem.SetActive(true);
                    // New clones sit under the template's parent at the laid-out position;
                    // existing clones are not moved here.
                    _newItem.transform.SetParent(m_ItemBase_Clone.transform.parent);
                    _newItem.transform.localPosition = m_AllItemInfoList[i].localpostion;
                    _newItem.transform.localRotation = Quaternion.identity;
                    _newItem.transform.localScale = m_ItemBase_Clone.transform.localScale;
                    _newItem.name = m_ItemBase_Clone.name + "Item_" + i;
                    m_AllItemInfoList[i].gameObj = _newItem;
                }

                m_showItemList.Add(m_AllItemInfoList[i]);
            }
        }
        //根据序号重新排序
        m_showItemList.Sort(new ItemInfoComparableIndex());

        //需要显示的Item数据
        if (callback_refeshItemData != null)
        {
            callback_refeshItemData(m_showItemList);
        }

        // With nothing shown, the content keeps its previous height.
        if (m_showItemList.Count > 0)
        {
            m_UIScrollView.content.sizeDelta = new Vector2(m_UIScrollView.content.sizeDelta.x, scrollContentHeight);
        }
        m_UIScrollView.GraphicUpdateComplete();
        // Unused assets are unloaded and a full garbage collection is forced on every refresh.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    private void LayoutItem()
    {
        for (int i = 0; i < m_AllItemInfoList.Count; i++)
        {
            int col = i % m_FiexdColumnCount;
            int row = i / m_FiexdColumnCount;

            // With the template at (0,-50), offset (120,110) and 3 columns, entry 7 is row 2, col 1,
            // at (120,-270).
            float positionY = m_ItemBase_Clone.transform.localPosition.y - itemPosOffsizeValue.y * row;
            float positionX = m_ItemBase_Clone.transform.localPosition.x + itemPosOffsizeValue.x * col;

            m_AllItemInfoList[i].localpostion = new Vector2(positionX, positionY);

            // Offset y 110 with item height 80 leaves a 30 gap between rows.
            m_space_row = itemPosOffsizeValue.y - m_ItemBase_Clone.GetComponent<RectTransform>().sizeDelta.y;
            m_space_col = itemPosOffsizeValue.y - m_ItemBase_Clone.GetComponent<RectTransform>().sizeDelta.y;
            // The last entry sets the row count and height: 8 entries in 3 columns end in row 2,
            // giving 3 rows and 3*80 + 2*30 + 2*10 = 320. An empty list leaves both unchanged.
            if (i == m_AllItemInfoList.Count - 1)
            {
                predictTotalRowCount = row + 1;
                scrollContentHeight = (row + 1) * m_ItemBase_Clone.GetComponent<RectTransform>().sizeDelta.y + row * m_space_row + m_viewMargin * 2;
                //最后一行单独计算：最后一行的item 与 容器上下边距 相同（变量名） ，  最后一行和前一行的设置  item之间的间距（变量名）
            }
        }
    }

    /// <summary>
    /// 所有新增记录进行 布局与刷新大小
    /// </summary>
    /// <param name="startIndex"></param>
    private void AddLayoutItem(int startIndex)
    {
        // Lays out only entries from startIndex, reusing the row gap from the last full layout;
        // predictTotalRowCount is not updated.
        for (int i = startIndex; i < m_AllItemInfoList.Count; i++)
        {
            int col = i % m_FiexdColumnCount;
            int row = i / m_FiexdColumnCount;

            float positionY = m_ItemBase_Clone.transform.localPosition.y - itemPosOffsizeValue.y * row;
            float positionX = m_ItemBase_Clone.transform.localPosition.x + itemPosOffsizeValue.x * col;

            m_AllItemInfoList[i].localpostion = new Vector2(positionX, positionY);
            if (i == m_AllItemInfoList.Count - 1)
            {
                scrollContentHeight = (row + 1) * m_ItemBase_Clone.GetComponent<RectTransform>().sizeDelta.y + row * m_space_row + m_viewMargin * 2;
            }
        }
    }

    private void ResetPhalanx()
    {
        LayoutItem();
        RefreshItemList();
    }

    /// <summary>
    /// 是否隐藏
    /// </summary>
    /// <param name="pItemInfo"></param>
    /// <returns></returns>
    private bool IsHide(ItemInfo pItemInfo)
    {
        // Entry y plus content y is tested against the bounds widened by the cache multiple: with
        // bounds 400 and -400, viewport 400 and multiple 2, an entry at -270 with content at 0
        // lies inside (-1200, 1200) and is kept.
        float posY = pItemInfo.localpostion.y + m_UIScrollView.content.transform.localPosition.y;
        RectTransform t_viewPortRT = scrollPanel.GetComponent<RectTransform>();
        if (posY < m_TopBound + t_viewPortRT.sizeDelta.y * cacheMultipleRefresh && posY > m_BottomBound - t_viewPortRT.sizeDelta.y * cacheMultipleRefresh)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// One data entry: index is its list position when created, localpostion comes from layout, and
    /// gameObj is null while it has no clone.
    /// </summary>
    public class ItemInfo
    {
        public object data;
        public int index;
        public Vector3 localpostion;
        public UnityEngine.GameObject gameObj;
    }
    /// <summary>
    /// Orders entries by ascending index; a null on either side counts as equal.
    /// </summary>
    public class ItemInfoComparableIndex : IComparer<ItemInfo>
    {
        public int Compare(ItemInfo itemA, ItemInfo ItemB)
        {
            if (itemA == null || ItemB == null)  { return 0; }

            if (itemA.index > ItemB.index)  { return 1; }
            else if (itemA.index == ItemB.index)  { return 0; }
            else if (itemA.index < ItemB.index)  { return -1; }
            return 0;
        }
    }
}
