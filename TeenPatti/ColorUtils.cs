/*
 * Static helpers that set colours on NGUI sprites, buttons and labels. The GameObject overloads
 * look up the component and do nothing if it is missing. The button overloads chain into the
 * five-argument version, filling any state colour not given with defaultColor.
 */
using UnityEngine;

public sealed class ColorUtils
{
    public static void resetDefaultSpriteColor(GameObject go, Color color)
    {
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            resetDefaultSpriteColor(sprite, color);
        }
    }
    /// <summary>
    /// No null check here, so the caller must pass a live sprite; the GameObject overload filters
    /// out a missing component first.
    /// </summary>
    public static void resetDefaultSpriteColor(UISprite sprite, Color color)
    {
        sprite.color = color;
    }

    public static void resetDefaultButtonColor(GameObject go, Color defaultColor)
    {
        UIButton button = go.GetComponent<UIButton>();
        if (button != null)
        {
            resetDefaultButtonColor(button, defaultColor, defaultColor);
        }
    }
    public static void resetDefaultButtonColor(UIButton button, Color defaultColor)
    {
        resetDefaultButtonColor(button, defaultColor, defaultColor);
    }
    public static void resetDefaultButtonColor(UIButton button, Color defaultColor, Color hoverColor)
    {
        // Pressed falls back to defaultColor, so (button, red, blue) ends up as default red, hover
        // blue, pressed red and disabled red.
        resetDefaultButtonColor(button, defaultColor, hoverColor, defaultColor);
    }

    public static void resetDefaultButtonColor(UIButton button, Color defaultColor, Color hoverColor, Color pressedColor)
    {
        resetDefaultButtonColor(button, defaultColor, hoverColor, pressedColor, defaultColor);
    }
    /// <summary>
    /// Writes all four NGUI button state colours at once; every shorter overload ends here.
    /// </summary>
    public static void resetDefaultButtonColor(UIButton button, Color defaultColor, Color hoverColor, Color pressedColor, Color disabledColor)
    {
        button.defaultColor = defaultColor;
        button.pressed = pressedColor;
        button.hover = hoverColor;
        button.disabledColor = disabledColor;
    }

    public static void resetTextColor(GameObject go, Color defaultColor)
    {
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
        {
            resetTextColor(label, defaultColor);
        }
    }
    /// <summary>
    /// Like the sprite overload, this needs a non-null label.
    /// </summary>
    public static void resetTextColor(UILabel label, Color defaultColor)
    {
        label.color = defaultColor;
    }


}
