// Stand-in for the Xffect weapon trail plug-in (Xft.XWeaponTrail): nothing is drawn; the component
// keeps the trail's mesh object, which callers show and hide.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        public GameObject mMeshObj;

        private void Awake()
        {
            if (mMeshObj == null)
                mMeshObj = new GameObject("XWeaponTrailMesh");
        }
    }
}
