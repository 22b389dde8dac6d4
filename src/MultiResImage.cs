/*
 * Exposes an Image's sprite as a Sprite property, and the context-menu helper fills the Image from
 * the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiResImage : MonoBehaviour {

	[SerializeField] private int _spriteId;
	[SerializeField] private Image _img;

    [ContextMenu("Get infor")]
    void GetInfor()
    {
        _img = GetComponent<Image>();
    }

	void GetSpriteId(){
	}
	
	void Start () {
	}

	public Sprite Sprite {
		get {
			return _img.sprite;
		}
		set {
			_img.sprite = value;
		}
	}
}
