/*
 * Exposes a SpriteRenderer's sprite as a Sprite property, and the context-menu helper fills the
 * renderer from the same object.
 */
using UnityEngine;

public class MultiResSprite : MonoBehaviour {

	[SerializeField] private int _spriteId;
	[SerializeField] private SpriteRenderer _spr;

	[ContextMenu("Get infor")]
	void GetInfor()
	{
		_spr = GetComponent<SpriteRenderer>();
	}

	void GetSpriteId(){
	}
	
	void Start () {
	}

	public Sprite Sprite {
		get {
			return _spr.sprite;
		}
		set {
			_spr.sprite = value;
		}
	}
}
