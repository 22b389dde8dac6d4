using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameHelper
{
    public static void DeleteImmediateAllChilds(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// A new list with each point mirrored across the vertical axis (x negated).
    /// </summary>
    public static List<Vector3> FlipList(List<Vector3> positions)
    {
        var flipped = new List<Vector3>(positions.Count);
        for (int i = 0; i < positions.Count; i++)
        {
            flipped.Add(new Vector3(-positions[i].x, positions[i].y, positions[i].z));
        }
        return flipped;
    }

    public static void Shuffle<T>(IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// Sizes the image to its sprite's shape at the given width.
    /// </summary>
    public static void SetSizeFollowWidth(this Image image, float width)
    {
        image.SetNativeSize();
        var size = image.rectTransform.sizeDelta;
        float height = size.x > 0f ? size.y * width / size.x : width;
        image.rectTransform.sizeDelta = new Vector2(width, height);
    }

    /// <summary>
    /// Sizes the image to its sprite's shape at the given height.
    /// </summary>
    public static void SetSizeFollowHeight(this Image image, float height)
    {
        image.SetNativeSize();
        var size = image.rectTransform.sizeDelta;
        float width = size.y > 0f ? size.x * height / size.y : height;
        image.rectTransform.sizeDelta = new Vector2(width, height);
    }
}
