/*
 * Switches the plane shop between two pages on horizontal swipes. It listens to global swipe
 * events only while enabled and tracks the visible page so each direction only acts from the
 * opposite page.
 */
using UnityEngine;
using Lean.Touch;

namespace Lean.Touch
{
    public class LeanSwipeDirection4 : MonoBehaviour
    {
        /// <summary>
        /// 0 means Page1 is shown and 1 means Page2; it starts at 0.
        /// </summary>
        private int page;
        private PlaneShopController planesShop;

        protected virtual void OnEnable()
        {
            planesShop = GetComponentInParent<PlaneShopController>();
            LeanTouch.OnFingerSwipe += OnFingerSwipe;
        }

        protected virtual void OnDisable()
        {
            LeanTouch.OnFingerSwipe -= OnFingerSwipe;
        }

        public void OnFingerSwipe(LeanFinger finger)
        {
            Vector2 d = finger.SwipeScreenDelta;

            // A left swipe needs a negative x larger in size than y: a delta of (-80, 30)
            // qualifies, while (-20, 40) does not.
            if (d.x < -Mathf.Abs(d.y) && page == 0)
            {
                DoozyUI.UIManager.GetUiElements("Page1", "PlaneShop")[0].Hide(false);
                // The object is activated before Show is called on it.
                DoozyUI.UIManager.GetUiElements("Page2", "PlaneShop")[0].gameObject.SetActive(true);
                DoozyUI.UIManager.GetUiElements("Page2", "PlaneShop")[0].Show(false);
                page = 1;
                planesShop.SelectCurrentPlane();
            }

            if (d.x > Mathf.Abs(d.y) && page == 1)
            {
                DoozyUI.UIManager.GetUiElements("Page2", "PlaneShop")[0].Hide(false);
                DoozyUI.UIManager.GetUiElements("Page1", "PlaneShop")[0].gameObject.SetActive(true);
                DoozyUI.UIManager.GetUiElements("Page1", "PlaneShop")[0].Show(false);
                page = 0;
                planesShop.SelectCurrentPlane();
            }
        }
    }
}
