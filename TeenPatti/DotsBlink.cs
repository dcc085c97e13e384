/*
 * Manages a row of dot indicators built from this object's direct children, in hierarchy order.
 * The dotsExecuted index picks the current dot, and reset() sets it back to the first one.
 * TweenAlpha components on each dot's Image drive blinking. showCardOnHit swaps the current
 * child's "dot" object for its "card" object and gives the card the material of the card
 * GameManager is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DotsBlink : MonoBehaviour
{
    List<Transform> children;
    int dotsExecuted;

    public Texture2D tex;

    // Use this for initialization
    void Start()
    {
        children = new List<Transform>();
        Initialized();
    }

    private void Initialized()
    {
        // Iterating a Transform yields only its direct children, not deeper descendants.
        foreach (Transform t in transform)
        {
            children.Add(t);
        }
        changeAllToDefaultColor();
    }

    public void setToNextDot()
    {
    }

    public void reset()
    {
        dotsExecuted = 0;
        changeAllToDefaultColor();
    }

    private void blinkDot(Image dotImage)
    {
        stopAllBlinkDots();
        dotImage.GetComponent<TweenAlpha>().enabled = true;
    }

    public void setCurrentDotHit(bool isHit)
    {
        if (isHit)
        {
            setCurrentDotColor(Color.green);
        }
        else
        {
            setCurrentDotColor(Color.red);
        }
    }

    private void showCardOnHit()
    {
        // Requires dotsExecuted to be below children.Count; a higher value throws.
        foreach (Transform t in children[dotsExecuted])
        {
            if (t.name.Equals("dot"))
            {
                t.gameObject.SetActive(false);
            }
            else if (t.name.Equals("card"))
            {
                t.gameObject.SetActive(true);
                // Takes the shown card's sharedMaterial, so the UI card displays the same material
                // asset as that renderer.
                t.GetComponent<Image>().material = GameManager.Instance.cardTriggerScript.CardToShow.GetComponent<Renderer>().sharedMaterial;
            }
        }
    }

    private void setCurrentDotColor(Color dotColor)
    {
    }

    public void stopBlinkDot(Image dotImage)
    {
        dotImage.GetComponent<TweenAlpha>().enabled = false;
    }

    public void stopAllBlinkDots()
    {
    }

    public void changeDotColor(Color dotColor, Image dotImage)
    {
        dotImage.color = dotColor;
    }

    public void changeAllToDefaultColor()
    {
    }

    public void blinkCurrentDot()
    {
    }
}
