using UnityEngine;

namespace Belmevia
{
    public static class RectTransformExtend
    {
        /// <summary>
        /// Scales a reward icon, keeping its shape, so its longer side is the given size.
        /// </summary>
        public static void ResizeIconReward(this RectTransform rect, float size)
        {
            var current = rect.sizeDelta;
            float longer = Mathf.Max(current.x, current.y);
            if (longer <= 0f)
            {
                rect.sizeDelta = new Vector2(size, size);
                return;
            }
            rect.sizeDelta = current * (size / longer);
        }
    }
}
