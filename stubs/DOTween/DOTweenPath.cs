// Stands in for DOTween Pro's DOTweenPath: a component holding the waypoints drawn in the editor.
using System.Collections.Generic;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();

        // The path as the editor kept it: from where the object stands through the waypoints, with
        // the length of each segment.
        public Path path
        {
            get
            {
                Vector3[] all = new Vector3[wps.Count + 1];
                all[0] = transform.position;
                wps.CopyTo(all, 1);
                return new Path(PathType.Linear, all, 10);
            }
        }
    }
}
