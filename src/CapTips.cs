/*
 * Floating tip. SetValueText sets the text, and Load sizes the text and its background to fit.
 * Load then chains three linear tweens: a rise of 80 units over 0.3 s, a 1 s tween to the current
 * position, and another rise of 80 over 0.3 s. Finally the component destroys itself and asks the
 * panel manager to close its GameObject.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CapTips : PanelUI_Base
{

    public Text text;

    public RectTransform rect;

    public void SetValueText(string str)
    {
        text.text = str;
        Load();
    }

    private void Load()
    {
        // Adds 20 of width padding; the background is then 60 wider than the text box. For
        // example, a preferred width of 100 gives a text width of 120 and a background width of
        // 180.
        float x = text.preferredWidth + 20;
        float y = text.preferredHeight;

        text.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        // The background keeps its own height; only its width follows the text.
        y = rect.sizeDelta.y;
        rect.sizeDelta = new Vector2(x + 60, y);
        DOTween.To(() =>
        {
            return this.rect.anchoredPosition3D;
        }, (temp) =>
        {
            this.rect.anchoredPosition3D = temp;
        }, new Vector3(rect.anchoredPosition3D.x, rect.anchoredPosition3D.y + 80, rect.anchoredPosition3D.z), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnState();
        });

    }

    private void OnState()
    {
        // The target is the position at call time, so this 1 s tween moves nothing and works as a
        // pause.
        DOTween.To(() =>
        {
            return this.rect.anchoredPosition3D;
        }, (temp) =>
        {
            this.rect.anchoredPosition3D = temp;
        }, new Vector3(rect.anchoredPosition3D.x, rect.anchoredPosition3D.y, rect.anchoredPosition3D.z), 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnExit();
        });
    }

    private void OnExit()
    {
        DOTween.To(() =>
        {
            return this.rect.anchoredPosition3D;
        }, (temp) =>
        {
            this.rect.anchoredPosition3D = temp;
        }, new Vector3(rect.anchoredPosition3D.x, rect.anchoredPosition3D.y + 80, rect.anchoredPosition3D.z), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnDestroySelf();
        });
    }

    private void OnDestroySelf()
    {
        // Destroy is deferred to the end of the frame and removes only this component, so
        // gameObject is still usable on the next line.
        Destroy(this);

        UGUIPanelUIManager.instance.CloseUIPanel(this.gameObject);

    }
    void Update()
    {

    }

}
