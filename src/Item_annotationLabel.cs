/*
 * Holds a text row's label and background; the layout manager sizes the background from the label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Item_annotationLabel : MonoBehaviour {

	public Text lbContext;
	public Image lb_backImg;

	void Start () {
	}

	public void SetInitData(object _data, int _index)
	{
		if(_data == null)
		{
			return;
		}
	}


}
