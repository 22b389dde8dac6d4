/*
 * Turns each child's DOTweenPath waypoints into a point list and stores a mirrored copy made by
 * GameHelper.FlipList. In play mode it then deletes the children. It runs on awake and from the
 * context menu.
 */
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

public class PathManager : Singleton<PathManager>
{
    public List<Points> Paths;

    public override void OnAwake()
    {
        InitPathNormal();
    }


    /// <summary>
    /// Khởi tạo path thường
    /// </summary>
    [ContextMenu("Init Path")]
    public void InitPathNormal()
    {
        // Clearing first keeps a repeated run from appending duplicate paths.
        Paths.Clear();
        foreach (Transform child in transform)
        {
            // Stops any tweens on the child before its waypoints are read and the child is
            // removed.
            child.DOKill();
            
            var points = new List<Vector3>();
            points.AddRange(child.GetComponent<DOTweenPath>().wps);
            Paths.Add(new Points() {Positions = points});
        }


        // In edit mode the children are kept, so the paths can be rebuilt again.
        if (Application.isPlaying)
            GameHelper.DeleteImmediateAllChilds(transform);

        foreach (var point in Paths)
        {

            for (var i = 0; i < point.Positions.Count; i++)
            {
                point.FlipXPositions = GameHelper.FlipList(point.Positions);
            }
        }
    }

    [System.Serializable]
    public class Points
    {
        public List<Vector3> Positions;
        public List<Vector3> FlipXPositions;
    }
}
