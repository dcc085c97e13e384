// Stand-in of NGUI's UILabel: a widget showing a text. Nothing is rendered, so the printed size is
// worked out from the text: its longest line and its number of lines, at a fixed glyph size.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    const int mFontSize = 16;

    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Vector2 printedSize
    {
        get
        {
            if (mText.Length == 0) return Vector2.zero;
            string[] lines = mText.Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            return new Vector2(longest * mFontSize / 2, lines.Length * mFontSize);
        }
    }
}
