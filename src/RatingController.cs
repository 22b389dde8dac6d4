/*
 * Keeps a lazily created controller that survives scene loads and decides when to show the rating
 * popup. After five counted levels or a direct request it shows the popup, but never once
 * SetRatedMax has stored its PlayerPrefs flag.
 */
using UnityEngine;

public class RatingController : MonoBehaviour
{
    private static RatingController _instance;
    /// <summary>
    /// On first access with no instance set, this creates a new GameObject carrying the component,
    /// and Awake runs during AddComponent.
    /// </summary>
    public static RatingController Instance
    {
        get
        {
            if (_instance == null)
            {
                var obj = new GameObject(typeof(RatingController).Name);
                _instance = obj.AddComponent<RatingController>();
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }

    void Awake()
    {
        // When the stored flag is set, the popup object is destroyed outright.
        _isRatedMax = PlayerPrefs.GetInt(_ratedKey) == 1;
        if (_isRatedMax)
        {
            Destroy(UIManager.Instance.RatingPopup.gameObject);
        }
    }

    private const string _ratedKey = "RatedMax";

    private bool _isRatedMax;

    public int LvlCount;

    public bool IsBoss;

    public void ShowRatingPopup()
    {
        if (!_isRatedMax)
        {
            IsBoss = false;
            LvlCount = 0;
            UIManager.Instance.RatingPopup.ShowPage();
        }
    }

    public void CheckShowByCount()
    {
        if (!_isRatedMax)
        {
            // The counter resets only when the popup shows, so the fifth call shows it and sets
            // LvlCount back to 0.
            LvlCount++;
            if (LvlCount >= 5)
            {
                ShowRatingPopup();
            }
        }
    }

    public void SetRatedMax()
    {
        _isRatedMax = true;
        PlayerPrefs.SetInt(_ratedKey, 1);
        PlayerPrefs.Save();
    }

}
