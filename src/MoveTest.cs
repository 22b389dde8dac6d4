using UnityEngine;
using DG.Tweening;

public class MoveTest : MonoBehaviour
{
    [SerializeField]
    private Vector3[] path;
    [SerializeField]
    private Vector3[] path2;
    Tweener tween;
    int currentI = 0;
    public GameObject otherThing;
    DOTweenPath dp;

    // Start is called before the first frame update
    void Start()
    {
        // Loops forever as a yoyo after a 2 second delay; kept in tween so SetNew can retarget
        // it.
        tween = transform.DOPathBody(path, 1, PathType.Linear, PathMode.Full3D, 10).SetDelay(2).SetLoops(-1, LoopType.Yoyo);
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
            tween.ChangeStartValue(path2);
            tween.ChangeEndValue(path2);
            currentI = 1;
        }
        else
        {
            tween.ChangeStartValue(path);
            tween.ChangeEndValue(path);
            currentI = 0;
        }
        // Rewind then Restart replays the changed tween from its start.
        tween.Rewind();
        tween.Restart();
        // Changing the target after a restart does not move the tween onto otherThing's transform.
        tween.SetTarget(otherThing);
    }

}
