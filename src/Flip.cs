/*
 * Keeps this object's rotation at identity, resetting it on enable and every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class Flip : MonoBehaviour
{
	private void OnEnable()
	{
		transform.rotation = Quaternion.identity;
	}

	private void Update()
	{
		if(transform.rotation != Quaternion.identity)
		{
			transform.rotation = Quaternion.identity;
		}
	}
}
