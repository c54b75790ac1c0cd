/*
 * Lays out a single-column vertical list of mixed text and image rows inside a ScrollRect, each
 * row placed below the one before it. Init turns the data into ItemInfo records.
 * InitLayoutImageDataLoading then builds rows in index order: text rows are made at once, while an
 * image row queues a load and the chain pauses until LoadSingleImageCompleted places it and
 * resumes. Once the last row exists, InitLayoutEnding sizes the content, and RefreshItemList
 * passes the rows near the viewport to the callback. Ending a drag repeats that refresh, which
 * builds any row still lacking an object.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LogicEngine.Scene;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

public class GridLayoutManager_abnormityItem
{
    /// <summary>
    /// One row's data: content is the label text when isImage is false, and otherwise the picture
    /// path handed to the image loader.
    /// </summary>
    public struct LayoutUIElem{
        public string content;
        public bool isImage;
    }

    /// <summary>
    /// Per-row layout state. gameObj stays null until the row is built, and localpostion keeps the
    /// row's position so RefreshItemList can place an object it creates later.
    /// </summary>
    public class ItemInfo
    {
        public LayoutUIElem data_LayoutUIElem;

        /// <summary>
		/// 排序相关
		/// </summary>
		public int index;

		/// <summary>
		/// 坐标
		/// </summary>
		public Vector3 localpostion;
		
		/// <summary>
		/// item
		/// </summary>
		public GameObject gameObj;
    }

    /// <summary>
    /// Receives the visible rows sorted by index after each refresh. The list passed is the
    /// manager's own m_ShowingItemList, which the next refresh clears and refills, so a receiver
    /// that needs it later must copy it.
    /// </summary>
    public delegate void del_refeshItemData(List<ItemInfo> showItemList);

    /// <summary>
    /// 重新显示item回调
    /// </summary>
    private del_refeshItemData callback_refeshItemData;
    /// <summary>
    /// 动画重置回调
    /// </summary>
    private Action callback_PhalanxDecreasedClear;

    /// <summary>
    /// 列表数据
    /// </summary>
    private List<LayoutUIElem> listData_LayoutUIElem;

    /// <summary>
    /// 排序相关
    /// </summary>
    public class ComparableIndex : IComparer<ItemInfo>
    {
        /// <summary>
        /// Orders rows by ascending index; a null on either side compares as equal instead of
        /// throwing.
        /// </summary>
        public int Compare(ItemInfo itemA, ItemInfo ItemB) 
        {
            if (itemA == null || ItemB == null)
                return 0;

            if (itemA.index > ItemB.index)
            {
                return 1;
            }
            else if (itemA.index == ItemB.index)
            {
                return 0;
            }
            else if (itemA.index < ItemB.index)
            {
                return -1;
            }
            return 0;
        }
    }

    /// <summary>
	/// 当前列内组件
	/// </summary>
	private List<ItemInfo> m_AllItemInfoList = new List<ItemInfo>();

    /// <summary>
	/// 当前显示的组件列表
	/// </summary>
	private List<ItemInfo> m_ShowingItemList = new List<ItemInfo>();

    /// <summary>
	/// 当前新显示添加的组件列表
	/// </summary>
	private List<ItemInfo> newAddList = new List<ItemInfo>();

    /// <summary>
    /// 固定列数
    /// </summary>
    private int m_FiexdColumnCount = 1;

    /// <summary>
	/// view边距
	/// </summary>
	private float m_viewMargin = 6f;
	/// <summary>
	/// 行 间距
	/// </summary>
	private float m_space_row = 1f;

    /// <summary>
	/// 列 上边界
	/// </summary>
	private float m_TopBound;
	/// <summary>
	/// 列 下边界
	/// </summary>
	private float m_BottomBound;

	/// <summary>
	/// item
	/// </summary>
	private GameObject m_ItemBase_Clone_label;
	/// <summary>
	/// Template for image rows; like the label template it is deactivated in the constructor, and
	/// each clone is parented under the template's own parent.
	/// </summary>
	private GameObject m_ItemBase_Clone_image;
	/// <summary>
    /// 是否已经初始化
    /// </summary>
    private bool isRect;

    /// <summary>
    /// 滚动条panel
    /// </summary>
    private ScrollRect m_UIScrollView;

    /// <summary>
    /// scrollPanel
    /// </summary>
    private GameObject scrollPanel;

    /// <summary>
    /// 开始滑动时的坐标
    /// </summary>
    private Vector3 m_BeginScrollPos;

    /// <summary>
    /// 动态计算之前的sizeDelta.y
    /// </summary>
    private float scrollContentHeightInit;

    /// <summary>
    /// 动态计算之后的sizeDelta.y
    /// </summary>
    private float scrollContentHeight;

	/// <summary>
	/// Reads the ScrollRect from the panel and keeps the content's starting height, which ClearData
	/// restores.
	/// </summary>
	public GridLayoutManager_abnormityItem( GameObject _scrollPanel, GameObject _m_ItemBase_Clone_label, GameObject _m_ItemBase_Clone_image)
	{
        scrollPanel = _scrollPanel;
        m_ItemBase_Clone_label = _m_ItemBase_Clone_label;
        m_ItemBase_Clone_image = _m_ItemBase_Clone_image;
		m_UIScrollView = scrollPanel.GetComponent<ScrollRect>();
		scrollContentHeightInit = m_UIScrollView.content.sizeDelta.y;
		// Templates are hidden so only their clones appear; Init hides them again if they were
		// reactivated in the meantime.
		if(m_ItemBase_Clone_label != null){
			m_ItemBase_Clone_label.SetActive(false);
			m_ItemBase_Clone_image.SetActive(false);
		}
	}

    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="pobj"></param>
    /// <param name="_argData"></param>
    void OnBeginDrag(GameObject pobj, UnityEngine.EventSystems.PointerEventData _argData)
    {
        OnBeginScrollView();
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="pobj"></param>
    /// <param name="_argData"></param>
    void OnEndDrag(GameObject pobj, UnityEngine.EventSystems.PointerEventData _argData)
    {
        OnEndScrollView();
    }

    /// <summary>
    /// 开始滑动列表
    /// </summary>
    void OnBeginScrollView()
    {
        // Remembers the content position at drag start; OnEndScrollView measures the drag distance
        // against it.
        m_BeginScrollPos = m_UIScrollView.content.transform.localPosition;
    }

    /// <summary>
    /// 结束滑动列表
    /// </summary>
    void OnEndScrollView()
    {
		// Only a content position outside the panel's half-height band and a move of more than 1
		// unit triggers a rebuild, so small drags are ignored; so are drags while the initial
		// layout is still building items in order.
		float pDiffY = Mathf.Abs(m_UIScrollView.content.transform.localPosition.y - m_BeginScrollPos.y);
        float topY = scrollPanel.transform.localPosition.y + scrollPanel.GetComponent<RectTransform>().sizeDelta.y / 2;
        float lowY = scrollPanel.transform.localPosition.y - scrollPanel.GetComponent<RectTransform>().sizeDelta.y / 2;
        if (m_UIScrollView.content.transform.localPosition.y > topY || m_UIScrollView.content.transform.localPosition.y < lowY)
        {
            if (pDiffY > 1 && InitLayoutLoadingEnded())
            {
                RefreshItemList();
            }
        }
        // Reset to the end position so that a later end without a new begin compares against this
        // drag's result.
        m_BeginScrollPos = m_UIScrollView.content.transform.localPosition;
    }

    /// <summary>
    /// 初始化布局
    /// </summary>
    /// <param name="_listData_LayoutUIElem"></param>
    /// <param name="_pRefeshItemData"></param>
    public void Init(List<LayoutUIElem> _listData_LayoutUIElem, del_refeshItemData _pRefeshItemData)
    {
        listData_LayoutUIElem = _listData_LayoutUIElem;
        callback_refeshItemData = _pRefeshItemData;

        // One-time setup guarded by isRect, so later Init calls reuse the bounds and do not
        // register the drag handlers a second time.
        if (isRect == false)
        {
            isRect = true;

            if(m_ItemBase_Clone_label.activeSelf)
            {
                m_ItemBase_Clone_label.SetActive(false);
            }

            if(m_ItemBase_Clone_image.activeSelf)
            {
                m_ItemBase_Clone_image.SetActive(false);
            }

            if (m_UIScrollView != null)
            {
                RectTransform viewPortRT = scrollPanel.GetComponent<RectTransform>();
                if (viewPortRT != null)
                {
                    // The bounds lie a full panel height above and below the panel's y, not half a
                    // height, and IsHide widens them by another half height. For example, panel y
                    // 0 and height 400 give bounds 400 and -400.
                    m_TopBound = scrollPanel.transform.localPosition.y +
                                 viewPortRT.sizeDelta.y;

                    m_BottomBound = scrollPanel.transform.localPosition.y -
                                    viewPortRT.sizeDelta.y;

                    // Drag begin and end on the panel feed OnBeginScrollView and OnEndScrollView,
                    // which decide whether to refresh.
                    UGUIEventTriggerListener.Get(viewPortRT.gameObject).OnBenginDrag = OnBeginDrag;
                    UGUIEventTriggerListener.Get(viewPortRT.gameObject).OnEndDraging = OnEndDrag;
                }
            }
        }

        //清空原先数据，及其还在排队的图片加载
        SerialedLoadImageHelp.Instance.ResetData ();
        // Old row objects are destroyed before the records are rebuilt, so calling Init again
        // replaces the whole list.
        for (int i = 0; i < m_AllItemInfoList.Count; i++)
        {
            if (m_AllItemInfoList[i].gameObj != null)
            {
                Object.Destroy(m_AllItemInfoList[i].gameObj);
            }
        }
        // With an empty data list no row is built, the layout chain never reaches
        // InitLayoutEnding, and the content height and callback are left untouched.
        m_AllItemInfoList.Clear();
        m_ShowingItemList.Clear();

        //添加所有item
        for(int i = 0; i < listData_LayoutUIElem.Count; i++)
        {
            // Each record starts without an object; index is the data position, used both for
            // sorting and for finding the previous row when placing this one.
            ItemInfo _itemInfo = new ItemInfo();
            _itemInfo.data_LayoutUIElem = listData_LayoutUIElem[i];
            _itemInfo.index = i;
            _itemInfo.gameObj = null;
            m_AllItemInfoList.Add(_itemInfo);
        }

        //初始化显示布局
        InitLayoutImageDataLoading();
    }

    /// <summary>
	/// 刷新节点列表
	/// </summary>
	private void RefreshItemList()
	{
		// Rebuilds the showing list from scratch each time. Rows outside the band are skipped, but
		// any object they already have is kept, neither destroyed nor hidden.
		m_ShowingItemList.Clear();
		SerialedLoadImageHelp.Instance.ResetData ();
		for(int i = 0; i < m_AllItemInfoList.Count; i++)
		{
			if(IsHide(m_AllItemInfoList[i]) == true)continue;

			//本地没有就new
			if(m_AllItemInfoList[i].gameObj == null){
				GameObject newobj = null;
				// An image row is created at once at the template's size, and its load is queued
				// with isShowLoad true. LoadSingleImageCompleted then only sets the texture and
				// height on this existing object instead of placing a new one.
				if(m_AllItemInfoList[i].data_LayoutUIElem.isImage == true){
					newobj = GameObject.Instantiate(m_ItemBase_Clone_image);
					newobj.transform.parent = m_ItemBase_Clone_image.transform.parent;
					newobj.transform.localScale = m_ItemBase_Clone_image.transform.localScale;
					newobj.name = m_ItemBase_Clone_image.name + "Item_" + i;
					LoadSingleImageHelp.param_loadImage _param = new LoadSingleImageHelp.param_loadImage ();
					bool isShowLoad = true;
					_param.needConsign_argsObj = new object[]{ m_AllItemInfoList [i], isShowLoad};
					_param.picturePath = m_AllItemInfoList[i].data_LayoutUIElem.content;
					_param.loadComplete = LoadSingleImageCompleted;
					SerialedLoadImageHelp.Instance.EnqueueEventLoadImage (_param);
				}else{
					newobj = GameObject.Instantiate(m_ItemBase_Clone_label);
					newobj.transform.parent = m_ItemBase_Clone_label.transform.parent;
					newobj.transform.localScale = m_ItemBase_Clone_label.transform.localScale;
					newobj.name = m_ItemBase_Clone_label.name + "Item_" + i;
					newobj.GetComponent<Item_annotationLabel>().lbContext.text = m_AllItemInfoList[i].data_LayoutUIElem.content;

					RectTransform back_rect = newobj.GetComponent<Item_annotationLabel>().lb_backImg.GetComponent<RectTransform>();
					// Text rows take their height from the text's preferred height: the background
					// is resized first, then the row to match it.
					back_rect.sizeDelta = new Vector2(back_rect.sizeDelta.x, newobj.GetComponent<Item_annotationLabel>().lbContext.preferredHeight);
					newobj.GetComponent<RectTransform>().sizeDelta = new Vector2(newobj.GetComponent<RectTransform>().sizeDelta.x, back_rect.sizeDelta.y);
				}
				
				newobj.SetActive(true);

				//重置坐标
				newobj.transform.localPosition = m_AllItemInfoList[i].localpostion;
				newobj.transform.localRotation = Quaternion.identity;
				m_AllItemInfoList[i].gameObj = newobj;
			}
			m_ShowingItemList.Add(m_AllItemInfoList[i]);
		}

		//根据index排序添加到数据中
		m_ShowingItemList.Sort(new ComparableIndex());
		if(callback_refeshItemData != null){
			callback_refeshItemData(m_ShowingItemList);
		}
		m_UIScrollView.GraphicUpdateComplete();
		// These run on every refresh, including every drag end that qualifies.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

    /// <summary>
    /// 初始布局，异步下载图片
    /// </summary>
    private void InitLayoutImageDataLoading()
    {
        // Called from Init and again after each image row is placed. Each pass scans for rows
        // without an object and builds what it can.
        if (InitLayoutLoadingEnded() == false)
        {
            for (int i = 0; i < m_AllItemInfoList.Count; i++)
            {
                if (m_AllItemInfoList[i].gameObj == null)
                {
                    // A row is built only when the one before it has an object, because its y
                    // comes from that row's position and height. An image row only queues a load
                    // and has no object yet, so the rest of the pass stops at it, while a run of
                    // text rows is built in the same pass.
                    if (i == 0) //第零个
                    {
                        if(m_AllItemInfoList[i].data_LayoutUIElem.isImage == true){
							LoadSingleImageHelp.param_loadImage _param = new LoadSingleImageHelp.param_loadImage ();
							// isShowLoad false tells LoadSingleImageCompleted to create and place
							// the row itself and then resume this chain.
							bool isShowLoad = false;
							_param.needConsign_argsObj = new object[]{ m_AllItemInfoList [i], isShowLoad};
							_param.picturePath = m_AllItemInfoList[i].data_LayoutUIElem.content;
							_param.loadComplete = LoadSingleImageCompleted;
							SerialedLoadImageHelp.Instance.EnqueueEventLoadImage (_param);
						}else{
							GameObject newobj = GameObject.Instantiate(m_ItemBase_Clone_label);
							newobj.SetActive(true);
							newobj.transform.parent = m_ItemBase_Clone_label.transform.parent;
							newobj.transform.localScale = m_ItemBase_Clone_label.transform.localScale;
							newobj.name = m_ItemBase_Clone_label.name + "Item_" + i;
							newobj.GetComponent<Item_annotationLabel>().lbContext.text = m_AllItemInfoList[i].data_LayoutUIElem.content;

							RectTransform back_rect = newobj.GetComponent<Item_annotationLabel>().lb_backImg.GetComponent<RectTransform>();
							back_rect.sizeDelta = new Vector2(back_rect.sizeDelta.x, newobj.GetComponent<Item_annotationLabel>().lbContext.preferredHeight);
							newobj.GetComponent<RectTransform>().sizeDelta = new Vector2(newobj.GetComponent<RectTransform>().sizeDelta.x, back_rect.sizeDelta.y);


							float x = 0.0f;
							float y = 0.0f;

							//y轴
							y = - m_space_row;

							m_AllItemInfoList [i].gameObj = newobj;
							m_AllItemInfoList [i].gameObj.transform.localPosition = new Vector3 (x, y, m_AllItemInfoList [i].gameObj.transform.localPosition.z);
							m_AllItemInfoList[i].localpostion = m_AllItemInfoList[i].gameObj.transform.localPosition;
							m_ShowingItemList.Add(m_AllItemInfoList[i]);
							// A single text row finishes the layout here; otherwise a later row
							// finishes it.
							if(m_AllItemInfoList.Count == 1)
							{
								InitLayoutEnding ();
							}
						}
                    }
                    else //第i个
                    {
                        
						if (m_AllItemInfoList [i - 1].gameObj) {
							if(m_AllItemInfoList[i].data_LayoutUIElem.isImage == true){
								LoadSingleImageHelp.param_loadImage _param = new LoadSingleImageHelp.param_loadImage ();
								bool isShowLoad = false;
								_param.needConsign_argsObj = new object[]{ m_AllItemInfoList [i], isShowLoad};
								_param.picturePath = m_AllItemInfoList[i].data_LayoutUIElem.content;
								_param.loadComplete = LoadSingleImageCompleted;
								SerialedLoadImageHelp.Instance.EnqueueEventLoadImage (_param);
							}else{
								GameObject newobj = GameObject.Instantiate(m_ItemBase_Clone_label);
								newobj.SetActive(true);
								newobj.transform.parent = m_ItemBase_Clone_label.transform.parent;
								newobj.transform.localScale = m_ItemBase_Clone_label.transform.localScale;
								newobj.name = m_ItemBase_Clone_label.name + "Item_" + i;
								newobj.GetComponent<Item_annotationLabel>().lbContext.text = m_AllItemInfoList[i].data_LayoutUIElem.content;

								RectTransform back_rect = newobj.GetComponent<Item_annotationLabel>().lb_backImg.GetComponent<RectTransform>();
								back_rect.sizeDelta = new Vector2(back_rect.sizeDelta.x, newobj.GetComponent<Item_annotationLabel>().lbContext.preferredHeight);
								newobj.GetComponent<RectTransform>().sizeDelta = new Vector2(newobj.GetComponent<RectTransform>().sizeDelta.x, back_rect.sizeDelta.y);

								
								float x = 0.0f;
								float y = 0.0f;

								//y轴
								y = m_AllItemInfoList [i - 1].localpostion.y - m_AllItemInfoList [i - 1].gameObj.GetComponent<RectTransform> ().sizeDelta.y - m_space_row;

								m_AllItemInfoList [i].gameObj = newobj;
								m_AllItemInfoList [i].gameObj.transform.localPosition = new Vector3 (x, y, m_AllItemInfoList [i].gameObj.transform.localPosition.z);
								m_AllItemInfoList[i].localpostion = m_AllItemInfoList[i].gameObj.transform.localPosition;
								
								m_ShowingItemList.Add(m_AllItemInfoList[i]);
								// When the last row is text it ends the layout directly; a last
								// image row ends it in LoadSingleImageCompleted.
								if(i == m_AllItemInfoList.Count - 1)
								{
									SerialedLoadImageHelp.Instance.ResetData ();
									InitLayoutEnding ();
								}
							}
						}
                    }
                }
            }
        }
        else
        {
			// Reached when the last row already has an object, so only the closing steps run.
			SerialedLoadImageHelp.Instance.ResetData ();
            InitLayoutEnding();
        }
    }

    /// <summary>
    /// 查看初始化布局是否完成
    /// </summary>
    private bool InitLayoutLoadingEnded()
    {
        // True only when the last row has an object, which in the layout chain means every row has
        // one; an empty list returns false.
        bool isLoadingEnd = false;
        for (int i = 0; i < m_AllItemInfoList.Count; i++)
        {
            if(i == m_AllItemInfoList.Count - 1 && m_AllItemInfoList[i].gameObj)
            {
                isLoadingEnd = true;
            }
        }

        return isLoadingEnd;
    }

    /// <summary>
	/// 下载图片完成回调
	/// </summary>
	/// <param name="_args">Arguments.</param>
	void LoadSingleImageCompleted(object[] _args)
    {
		// _args[0] is read as the object[] queued as needConsign_argsObj (the ItemInfo, then
		// isShowLoad), and _args[1] as the loaded Texture.
		if(_args != null)
		{
			bool isShowLoad = false;
			if((_args [0] as object[])[0]!= null && (_args [0] as object[])[1]!= null)
			{
				ItemInfo item = (_args [0] as object[])[0] as ItemInfo;
				isShowLoad = (bool)(_args [0] as object[])[1];
				GameObject newobj = null;
				// The true case means RefreshItemList already created the row object, so only the
				// texture and height change and the position is left as it is.
				if(isShowLoad == true)
				{
					newobj = item.gameObj;
					//判断
					Texture target = _args[1] as Texture;
					float aspect = (float)target.width / target.height;
					float width = newobj.GetComponent<RectTransform>().sizeDelta.x;
					// Height keeps the texture's aspect at the row's current width: an 800x400
					// texture (aspect 2) in a 300-wide row gives height 150.
					float height = width / aspect;

					newobj.GetComponent<RawImage>().texture = target;
					newobj.GetComponent<RectTransform>().sizeDelta = new Vector2(newobj.GetComponent<RectTransform>().sizeDelta.x, height);
				}else{
					// The false case is the initial layout path, so the row is created, sized and
					// placed here the same way InitLayoutImageDataLoading places a text row.
					newobj = GameObject.Instantiate(m_ItemBase_Clone_image);
					newobj.SetActive(true);
					newobj.transform.parent = m_ItemBase_Clone_image.transform.parent;
					newobj.transform.localScale = m_ItemBase_Clone_image.transform.localScale;
					newobj.name = m_ItemBase_Clone_image.name + "Item_" + item.index;
					
					//判断
					Texture target = _args[1] as Texture;
					float aspect = (float)target.width / target.height;
					float width = newobj.GetComponent<RectTransform>().sizeDelta.x;
					float height = width / aspect;

					newobj.GetComponent<RawImage>().texture = target;
					newobj.GetComponent<RectTransform>().sizeDelta = new Vector2(newobj.GetComponent<RectTransform>().sizeDelta.x, height);
					
					float x = 0.0f;
					float y = 0.0f;
					
					if (item.index == 0) 
					{
						//y轴
						y = - m_space_row;
					}
					else 
					{
						// The previous row already has an object, since the chain only queues a
						// row's load once the row before it is built.
						y = m_AllItemInfoList[item.index - 1].localpostion.y - m_AllItemInfoList[item.index - 1].gameObj.GetComponent<RectTransform>().sizeDelta.y - m_space_row;
					}

					item.gameObj = newobj;
					item.gameObj.transform.localPosition = new Vector3 (x, y, item.gameObj.transform.localPosition.z);
					item.localpostion = item.gameObj.transform.localPosition;
					m_ShowingItemList.Add (item);

					//控制下一个
					if(item.index != m_AllItemInfoList.Count - 1)
					{
						InitLayoutImageDataLoading ();
					}else{
						SerialedLoadImageHelp.Instance.ResetData ();
						InitLayoutEnding ();
					}
				}
			}
		}
    }

    /// <summary>
    /// 初始布局结束，计算整个content高度，刷新列表
    /// </summary>
    private void InitLayoutEnding()
    {
        // Adds up the heights of the rows in the showing list, which during initial layout holds
        // every row, then adds the gaps between rows and the margin at top and bottom. j = i /
        // m_FiexdColumnCount, so at the last index it counts the gaps.
        float sumHight = 0.0f;

        for (int i = 0; i < m_ShowingItemList.Count; i++)
        {
            int j = i / m_FiexdColumnCount;
            sumHight += m_ShowingItemList[i].gameObj.GetComponent<RectTransform>().sizeDelta.y;
            if (i == m_ShowingItemList.Count - 1)
            {
                // For example, three rows 40, 60 and 30 high, one column, spacing 1 and margin 6
                // give 130 + 2 + 12 = 144.
                scrollContentHeight = sumHight + j * m_space_row + m_viewMargin * 2;
            }
        }

        m_UIScrollView.content.sizeDelta = new Vector2(m_UIScrollView.content.sizeDelta.x, scrollContentHeight);	
        // Ends with a refresh, which narrows the showing list to the rows near the viewport.
        RefreshItemList();
    }

    /// <summary>
    /// 掩藏处理
    /// </summary>
    /// <param name="pItemInfo"></param>
    /// <returns></returns>
    private bool IsHide(ItemInfo pItemInfo)
	{
        bool isHide = false;
		// Shifts the row's stored y by the content's current scroll offset.
		float _checkY = pItemInfo.localpostion.y + m_UIScrollView.content.transform.localPosition.y;

        RectTransform viewPortRT = scrollPanel.GetComponent<RectTransform>();

        // The visible band lies strictly between TopBound plus half a height and BottomBound minus
        // half a height, which is 1.5 panel heights either side of the panel's y. Panel y 0 and
        // height 400 give (-600, 600).
        if (_checkY < m_TopBound + viewPortRT.sizeDelta.y / 2 &&
            _checkY > m_BottomBound - viewPortRT.sizeDelta.y / 2)
        {
            isHide = false;
        }
        else
        {
            isHide = true;
        }

        return isHide;
	}

    /// <summary>
    /// 清除数据
    /// </summary>
    public void ClearData()
    {
        // Same teardown as Init, plus restoring the content's starting height and dropping the
        // callback. The drag handlers and isRect stay set, so Init can be called again, and a drag
        // meanwhile does nothing because an empty list never counts as loaded.
        SerialedLoadImageHelp.Instance.ResetData ();
        for (int i = 0; i < m_AllItemInfoList.Count; i++)
        {
            if (m_AllItemInfoList[i].gameObj != null)
            {
                Object.Destroy(m_AllItemInfoList[i].gameObj);
            }
        }
        m_AllItemInfoList.Clear();
        m_ShowingItemList.Clear();

        m_UIScrollView.content.sizeDelta = new Vector2(m_UIScrollView.content.sizeDelta.x, scrollContentHeightInit);
        callback_refeshItemData = null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }


}
