/*
 * Holds one shared colour: white with zero alpha.
 */
using UnityEngine;

public static class GameDefine
{
    public static readonly Color WhileTranparent = new Color(1f, 1f, 1f, 0f);
}
