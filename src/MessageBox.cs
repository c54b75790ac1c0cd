/*
 * Shows the tip panel at the origin and writes the given text into its CapTips component.
 */
using UnityEngine;

public class MessageBox
{
	public MessageBox()
	{

	}
	
	public static void showTips(string text)
	{
		GameObject go = UGUIPanelUIManager.instance.ShowUIPanel(ResConfig.UP_Msg, Vector3.zero);
		CapTips captips = go.GetComponent<CapTips>();
		captips.SetValueText(text);
	}
}
