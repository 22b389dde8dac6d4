/*
 * Exposes scene-wide tuning values and effect prefabs through the static Instance set in Awake,
 * maps grid cells to world positions, and recycles pooled components.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    public static int MoveMode = 1;
    public static GameConfig Instance;
    public float BulletMoveRangX = 3;
    public float BulletMoveRangY = 3;
    public const string PageShowAnim = "Show";
    public const string PageHideAnim = "Hide";
    [HideInInspector]
    public Vector3 Center;
    public Transform LevelManager;

    [Header("PLAYER BULLET HIT EFFECT")]
    public List<GameObject> PlayerBulletHitEffects;
    [Header("PLAYER FIRE EFFECT")]
    public List<GameObject> PlayerFireEffects;

    [Header("PLAYER TAIL EFFECT")]
    public List<GameObject> PlayerTailEffects;

    [Header("ENEMY DIE EFFECT")]
    public List<GameObject> EnemyDieEffects;

    [Header("GET COIN EFFTECT")]
    public GameObject GetCoinEffects;
    public int NumLevelOfGame = 20;
    public int NumBossOffGame = 3;

    public int NumShipOfGame = 5;
    public int NumDroneOfGame = 5;

    public static float Sensitive
    {
        get
        {
            return PlayerPrefs.GetFloat("Sensitive", 1f);
        }
        set
        {
            PlayerPrefs.SetFloat("Sensitive", value);
        }
    }
    public float DistanceX = 1;
    public float DistanceY = 1;

    private void Awake()
    {
        Instance = this;
        // With DistanceX and DistanceY of 1, Center is (3, -3.5); DistanceX*7/2 - DistanceX/2
        // always reduces to 3*DistanceX.
        Center.x = DistanceX * 7 / 2f - DistanceX / 2f;
        Center.y = -DistanceY * 7 / 2f;
    }
    public Vector3 GetRowCollPosition(Cell cell)
    {
        // Columns grow rightward and rows grow downward: with spacing 1 and LevelManager at the
        // origin, Coll 0 maps to x -3, Coll 6 to x 3, and Row 0 to y 3.5.
        return new Vector3(cell.Coll *
        DistanceX - Center.x + LevelManager.position.x, -cell.Row * DistanceY
        - Center.y + LevelManager.position.y);
    }
    /// <summary>
    /// Returns the first inactive list entry after activating it, otherwise instantiates under
    /// parent and appends the new item; an item becomes reusable only when it is deactivated.
    /// </summary>
    public T ItemPool<T>(T item, List<T> lsItem, Transform parent) where T : MonoBehaviour
    {
        for (int i = 0; i < lsItem.Count; i++)
        {
            if (!lsItem[i].gameObject.activeInHierarchy)
            {
                lsItem[i].gameObject.SetActive(true);
                return lsItem[i];
            }
        }
        var newItem = Instantiate(item, parent);
        newItem.gameObject.SetActive(true);
        lsItem.Add(newItem);
        return newItem;
    }

}
