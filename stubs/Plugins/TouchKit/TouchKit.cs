// Stand-in of the TouchKit gesture plug-in (TKEngine.Unity): there are no touches here, so a gesture
// recognizer that is added only is logged and never fires.
using System;
using UnityEngine;

namespace TKEngine.Unity
{
    [Flags]
    public enum TKSwipeDirection
    {
        Left = 1,
        Right = 2,
        Horizontal = Left | Right
    }

    public class TKSwipeRecognizer
    {
        public event Action<TKSwipeRecognizer> gestureRecognizedEvent;

        public TKSwipeDirection swipesToDetect;

        public TKSwipeRecognizer(TKSwipeDirection swipesToDetect)
        {
            this.swipesToDetect = swipesToDetect;
        }
    }

    public static class TouchKit
    {
        public static void addGestureRecognizer(TKSwipeRecognizer recognizer)
        {
            Debug.Log("TouchKit.addGestureRecognizer " + recognizer.swipesToDetect);
        }
    }
}
