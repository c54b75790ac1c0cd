using UnityEngine;

public class MessageBox
{
	public MessageBox()
	{

	}
	
	public static void showTips(string text)
	{
		// A new tips panel opens for each call. Its prefab must carry a CapTips component.
		GameObject go = UGUIPanelUIManager.instance.ShowUIPanel("Prefabs/PanelUI/UI_Panel/UP_ShowTips", new Vector3(0, 0, 0));
		CapTips captips = go.GetComponent<CapTips>();
		captips.SetValueText(text);
	}
}
