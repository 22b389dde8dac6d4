/*
 * Picks the CanvasScaler match mode from the camera's pixel aspect ratio: width over height of at
 * most 0.625 matches width (0), and wider screens match height (1).
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasSetting : MonoBehaviour {

	[SerializeField]
	private CanvasScaler _scaler;
	private float _width;
	private float _height;

	private void Reset () {
		_scaler = transform.GetComponent<CanvasScaler>();
	}

	private void Awake () {
		_width = Camera.main.pixelWidth;
		_height = Camera.main.pixelHeight;
	}

	private void Start () {
		SetMatch();
	}

	private void SetMatch() {
		float screenRatio = _width / _height;

		float standardRatio = 0.625f;
		Debug.Log(standardRatio);
		// A 1080 by 1920 camera gives 0.5625, so width is matched.
		_scaler.matchWidthOrHeight = screenRatio <= standardRatio ? 0 : 1;
	}
}
