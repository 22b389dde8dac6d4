/*
 * Editor context-menu helper that gives each child carrying LevelItemUI a lock object: children
 * whose Lock is already set are skipped, and the others get a LockItem instance parented under
 * them and centred at local zero.
 */
using UnityEngine;
using UnityEngine.UI;


public class CreateLockImg : MonoBehaviour
{
	public GameObject LockItem;
	private LevelItemUI currentLevelItemUi;
	public LevelItemUI CurrentLevel
	{
		get { return currentLevelItemUi; }
		set
		{
			Debug.Log("Value : " + value.name);
			currentLevelItemUi = value;
		}
	}



	[ContextMenu("Add lock")]
	public void CreateLock()
	{
		LevelItemUI levelItem;

		for (int i = 0; i < transform.childCount; i++)
		{
			levelItem = transform.GetChild(i).GetComponent<LevelItemUI>();
			if (levelItem != null)
			{
				if (levelItem.Lock)
				{
					continue;
				}
				levelItem.Lock = Instantiate(LockItem, transform.GetChild(i));
				levelItem.Lock.transform.localPosition = Vector2.zero;
			}
		}
	}
}
