/*
 * Shows a floating score. ViewScore resets the text, colour and scale, then chains tweens that
 * grow, shrink, rise and fade the object before despawning it into ScoreJumpPool.
 */
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

public class ScoreController : MonoBehaviour
{
#region Setup
	[SerializeField] private TextMesh _text;
	[SerializeField] private MeshRenderer _mesh;
	private Transform _trans ;

	[ContextMenu("Set start variable")]
	public void Reset ()
	{
		_text = GetComponent<TextMesh>();
		_mesh = GetComponent<MeshRenderer>();
	}
#endregion

	void Awake ()
	{
		_trans = transform;
	}

	public void ViewScore (Vector2 startpos, int score)
	{
		_text.text = score.ToString();
		// Restores full alpha after the previous run's fade to zero.
		_mesh.material.color = Color.white; 

		_trans.position = startpos;
		_trans.localScale = Vector3.one * 0f;

		// Speed-based tweens read the second argument as units per second, not as a duration.
		_trans.DOScale(0.17f, 2f)
					.SetSpeedBased()
					.OnComplete(() => 
					{
						_trans.DOScale(0.1f, 0.5f)
									.SetSpeedBased()
									.OnComplete(() => {
										_trans.DOMoveY(1.5f, 5f)
													.SetSpeedBased()
													.SetRelative()
													.SetEase(Ease.OutBack)
													.OnComplete(() => {
														_mesh.material.DOFade(0f, 0.6f)
																	.OnComplete(() => {
																		Singleton<ScoreJumpPool>.Instance.Pool.Despawn(_trans); }); }); }); });



	}

	
}
