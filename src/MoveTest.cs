using UnityEngine;
using DG.Tweening;

public class MoveTest : MonoBehaviour
{
    [SerializeField]
    private Vector3[] path;
    [SerializeField]
    private Vector3[] path2;
    Tweener t;
    int currentI = 0;
    public GameObject otherThing;
    DOTweenPath dp;

    // Start is called before the first frame update
    void Start()
    {
        // Loops forever as a yoyo after a 2 second delay; SetNew keeps this tween in t to retarget
        // it.
        t = transform.DOPathBody(path, 1, PathType.Linear, PathMode.Full3D, 10).SetDelay(2).SetLoops(-1, LoopType.Yoyo);
        // This second tween runs on the same transform at the same time and is not kept.
        transform.DOPath(path, 5, PathType.Linear, PathMode.Sidescroller2D, 10);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            SetNew();
        }
    }

    [ContextMenu("SetNew")]
    public void SetNew()
    {
        // path now refers to path2, so both branches below pass the same array.
        path = path2;
        if (currentI == 0)
        {
            t.ChangeStartValue(path2);
            t.ChangeEndValue(path2);
            currentI = 1;
        }
        else
        {
            t.ChangeStartValue(path);
            t.ChangeEndValue(path);
            currentI = 0;
        }
        // Rewind then Restart replays the changed tween from its start.
        t.Rewind();
        t.Restart();
        // Changing the target after a restart does not move the tween onto otherNing's transform.
        t.SetTarget(otherThing);
    }

}
