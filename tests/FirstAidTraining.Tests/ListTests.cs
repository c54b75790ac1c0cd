/*
 * Builds a ScrollRect by hand, with a content rect and a vertical scrollbar, and drives two list
 * layouts against it. One is a fixed-cell grid that builds rows only around the visible area. The
 * other is a stacked list whose entries take the height of their text or picture. Each test puts
 * its template objects under the content and hands them to the manager with the view. It then
 * advances frames through EngineHost and counts the active children of the content by name prefix.
 * Every layout number asserted depends on the template sizes chosen in that test.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The virtualised list and the stacked list of texts and pictures
public class ListTests
{
    readonly GameObject m_view;
    readonly ScrollRect m_scroll;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a freshly built view.
    /// </summary>
    public ListTests()
    {
        Play.ToMain();
        m_view = Ui("list", null, new Vector2(300, 400), Vector3.zero);
        m_scroll = m_view.AddComponent<ScrollRect>();
        m_scroll.content = Ui("content", m_view, new Vector2(300, 400), Vector3.zero).GetComponent<RectTransform>();
        m_scroll.verticalScrollbar = Ui("bar", m_view, new Vector2(20, 400), Vector3.zero).AddComponent<Scrollbar>();
        // Turning the view off and on again runs OnDisable and OnEnable on the ScrollRect after
        // its content and scrollbar are assigned.
        m_view.SetActive(false);
        m_view.SetActive(true);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, so the given size and local position stay
    /// relative to the parent. A null parent leaves the object at the scene root.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, Vector2 size, Vector3 position)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.GetComponent<RectTransform>().sizeDelta = size;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Counts only direct children of the content whose own active flag is set and whose name
    /// starts with the prefix, so rows that were deactivated are not counted.
    /// </summary>
    int Shown(string prefix)
    {
        int n = 0;
        foreach (Transform child in m_scroll.content)
        {
            n += child.name.StartsWith(prefix) && child.gameObject.activeSelf ? 1 : 0;
        }
        return n;
    }

    [Fact]
    public void GridLaysOutOnlyTheRowsNearTheViewAndFollowsLocateAddRemoveAndClear()
    {
        // The template sits 60 below the top, and the row positions build on it: rowItem_11 lies
        // 11 rows of 100 further down, at -1160.
        GameObject item = Ui("row", m_scroll.content.gameObject, new Vector2(300, 100), new Vector3(0, -60, 0));
        // The cell is 300 by 100, the same as the row, so there is no gap between rows.
        GridLayoutManager grid = new GridLayoutManager(m_view, item, new Vector2(300, 100));
        List<int> data = new List<int>();
        for (int i = 0; i < 50; i++)
        {
            data.Add(i);
        }
        List<GridLayoutManager.ItemInfo> shown = null;
        grid.Init(1, data, list => shown = list);
        EngineHost.Step();
        // Only 12 of the 50 rows are built, but the content is sized for all of them: 50 rows of
        // 100 plus 10 at top and bottom make 5020.
        Assert.Equal(12, Shown("rowItem_"));
        Assert.Equal(5020f, m_scroll.content.sizeDelta.y);
        Assert.True(GameObject.Find("rowItem_11").transform.localPosition == new Vector3(0, -1160, 0));

        // Jumping to item 40 rebuilds the rows around it. Row 11 is gone, and 48 is the last row
        // built, not 49.
        grid.LocateToSpecifiedItemArea(40);
        EngineHost.Step();
        Assert.Null(GameObject.Find("rowItem_11"));
        Assert.NotNull(GameObject.Find("rowItem_48"));
        Assert.Null(GameObject.Find("rowItem_49"));
        Assert.Equal(24, Shown("rowItem_"));

        List<object> more = new List<object>();
        for (int i = 0; i < 52; i++)
        {
            more.Add(i);
        }
        // Appending 52 items and dragging brings row 51 into being. After one more step, the
        // callback's list matches the active rows and ends at index 51.
        grid.AddItemData(more);
        EngineHost.Drag(m_view, new Vector2(0, 250));
        Assert.NotNull(GameObject.Find("rowItem_51"));
        EngineHost.Step();
        Assert.Equal(Shown("rowItem_"), shown.Count);
        Assert.Equal(51, shown[shown.Count - 1].index);

        bool emptied = false;
        // Removing index 0 moves later items up one place, so row 51 disappears and one active row
        // fewer remains. The callback is not called after this removal.
        grid.DecreaseAndResetPhalanxPanelByIndexList(new List<int> { 0 }, () => emptied = true);
        EngineHost.Step();
        Assert.False(emptied);
        Assert.Null(GameObject.Find("rowItem_51"));
        Assert.Equal(23, Shown("rowItem_"));

        // Clearing leaves no active row and shrinks the content back to the 400 height of the
        // view.
        grid.ClearData();
        EngineHost.Step();
        Assert.Equal(0, Shown("rowItem_"));
        Assert.Equal(400f, m_scroll.content.sizeDelta.y);

        // 行距 10：50 行的高度 = 50 * 100 + 49 * 10 + 2 * 10
        new GridLayoutManager(m_view, item, new Vector2(300, 110)).Init(1, data, null);
        Assert.Equal(5510f, m_scroll.content.sizeDelta.y);
    }

    [Fact]
    public void StackedListSizesTextsToTheirTextAndPicturesToTheirPicture()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllBytes(Path.Combine(dir, "wide.png"), LoaderTests.Png(200, 50));
        GameObject label = Ui("label", m_scroll.content.gameObject, new Vector2(300, 30), Vector3.zero);
        // The annotation component takes its text and its background from these two children.
        Item_annotationLabel annotation = label.AddComponent<Item_annotationLabel>();
        annotation.lbContext = Ui("text", label, new Vector2(300, 30), Vector3.zero).AddComponent<Text>();
        annotation.lb_backImg = Ui("back", label, new Vector2(300, 30), Vector3.zero).AddComponent<Image>();
        GameObject image = Ui("picture", m_scroll.content.gameObject, new Vector2(300, 30), Vector3.zero);
        image.AddComponent<RawImage>();

        // Entries with isImage use the picture template, and the rest use the label template.
        GridLayoutManager_abnormityItem list = new GridLayoutManager_abnormityItem(m_view, label, image);
        List<GridLayoutManager_abnormityItem.LayoutUIElem> data = new List<GridLayoutManager_abnormityItem.LayoutUIElem>
        {
            new GridLayoutManager_abnormityItem.LayoutUIElem { content = "one\ntwo" },
            new GridLayoutManager_abnormityItem.LayoutUIElem { content = "file://" + dir + "/wide.png", isImage = true },
            new GridLayoutManager_abnormityItem.LayoutUIElem { content = "three" },
        };
        List<GridLayoutManager_abnormityItem.ItemInfo> shown = null;
        list.Init(data, null);
        // 前一次的图片还在排队时再次 Init，排布未完时拖动
        list.Init(data, items => shown = items);
        // Dragging while the layout is still pending shows no picture yet.
        EngineHost.Drag(m_view, new Vector2(0, 250));
        Assert.Equal(0, Shown("pictureItem_"));
        // Waits in real time for the second Init's callback. Only one picture object appears, so
        // the picture queued by the first Init adds none.
        Assert.True(Play.Live(() => shown != null));
        Assert.Equal(1, Shown("pictureItem_"));

        Assert.Equal(3, shown.Count);
        // 28 is two lines of text at 14 each, the same line height the tip test measures. The 200
        // by 50 picture scaled to the 300 width gives 50 * 300 / 200 = 75.
        Assert.Equal(28f, shown[0].gameObj.GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal(75f, shown[1].gameObj.GetComponent<RectTransform>().sizeDelta.y);
        // Entries stack downward with 1 between them, starting 1 below the top. The picture
        // therefore starts at -30 and the last text at -106.
        Assert.Equal(-1f - 28f - 1f, shown[1].localpostion.y);
        Assert.Equal(-1f - 28f - 1f - 75f - 1f, shown[2].localpostion.y);
        // The content height sums the three heights, the gaps and 12 more: 131 in all.
        Assert.Equal(28f + 75f + 14f + 2f + 12f, m_scroll.content.sizeDelta.y);

        // ClearData comes right after Init, while the picture is still loading. After 0.3 s no
        // entry of either kind remains.
        list.Init(data, null);
        list.ClearData();
        Play.Live(() => false, 0.3f);
        Assert.Equal(0, Shown("pictureItem_") + Shown("labelItem_"));
        Directory.Delete(dir, true);
    }
}
