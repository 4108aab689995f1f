// Stand-in for Lean Touch: the swipe event that the scripts subscribe to, fed by the host instead of
// a touch screen.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 SwipeScreenDelta;
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerSwipe;

        public static void Swipe(float x, float y) => OnFingerSwipe?.Invoke(new LeanFinger { SwipeScreenDelta = new Vector2(x, y) });
    }
}
