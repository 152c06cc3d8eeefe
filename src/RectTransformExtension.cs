/*
 * Returns a RectTransform's world-space bounds, running from corner 0 (bottom-left) to corner 2
 * (top-right) of GetWorldCorners, and reuses one static corner array across calls.
 */
using UnityEngine;

    public static class RectTransformExtension
    {
        private static Vector3[] s_RectWorldCorners = new Vector3[4];

        public static Rect GetWorldRect(this RectTransform rectTransform)
        {
            rectTransform.GetWorldCorners(s_RectWorldCorners);
            return new Rect(){ min = s_RectWorldCorners[0], max = s_RectWorldCorners[2] };
        }
    }
