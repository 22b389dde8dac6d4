/*
 * Moves an enemy bullet each frame along a normalized direction at its current speed. After the
 * timer passes _timeSlow, the speed drops by a fixed step every frame until it reaches _minSlow.
 * SetDirect restores the full MoveSpeed and restarts the timer.
 */
using UnityEngine;
using DG.Tweening;


public class BulletSlowDown : EnemyBulletMove
{
	[SerializeField]
	private Vector3 _moveDirect;
	[SerializeField]
	private float _currentSpeed;
	[SerializeField]
	private float _timeSlow;
	[SerializeField]
	private float _perSlow;
	[SerializeField]
	private float _minSlow;

	private float timer;

	public override void Awake()
	{
		SetDirect(Vector2.up);
		base.Awake();
	}

	public void SetDirect(Vector2 direct)
	{
		_moveDirect = direct.normalized;
		_currentSpeed = MoveSpeed;
		timer = 0;
	}


	public void SetSpeed(float newSpeed)
	{
		MoveSpeed = newSpeed;
		_currentSpeed = MoveSpeed;
	}

	public override void Update()
	{
		Trans.position += _moveDirect * Time.deltaTime * _currentSpeed;
		base.Update();
		timer += Time.deltaTime;
		if (timer > _timeSlow)
		{
			// The step is per frame, not scaled by deltaTime, and can overshoot the minimum: 10
			// with step 3 and minimum 5 goes 10, 7, 4, then stops.
			if (_currentSpeed <= _minSlow)
				return;
			_currentSpeed -= _perSlow;
		}
	}
}
