/*
 * Info popup whose background fades in on enable and then resizes to the label's printed height.
 * setInfo sets the text and a temporary 280×250 size. Closing only deactivates the popup, and
 * OnDisable leaves the background almost transparent for the next fade.
 */
using System.Collections;
using System.Collections.Generic;
using TeenPatti.Utils;
using UnityEngine;

public class variationInfo : MonoBehaviour
{
    public GameObject BG;
    public GameObject info;
    public bool hasInfo = false;

    void OnEnable()
    {
        BG.GetComponent<TweenAlpha>().ResetToBeginning();
        BG.GetComponent<TweenAlpha>().PlayForward();
        ColorUtils.resetTextColor(info, ColorData.CIRCULAR_BUTTON);
        StartCoroutine(resizeBG());
    }

    /// <summary>
    /// printedSize is read a frame later, after the label has laid out its new text; the background
    /// is 280 wide and 10 units taller than the text.
    /// </summary>
    IEnumerator resizeBG() {
        yield return new WaitForEndOfFrame();
        Vector2 textSize = info.GetComponent<UILabel>().printedSize;
        BG.GetComponent<UISprite>().SetDimensions(280, (int)textSize.y + 10);
    }

    public void OnClosePressed()
    {
        gameObject.SetActive(false);
    }
    public void setInfo(string input)
    {
        BG.GetComponent<UISprite>().SetDimensions(280, 250);
        hasInfo = true;
        info.GetComponent<UILabel>().text = input;
    }

    void OnDisable()
    {
        BG.GetComponent<UISprite>().alpha = 0.01f;
    }

}
