/*
 * Holds the capsule dimensions applied to an enemy's CharacterController. CreateEnemyParam fills
 * them through set, which passes each value through Clamp, and SetCollisionParam copies center,
 * radius and height onto the controller.
 */
using UnityEngine;

internal class EnemyParameters
{
	/// <summary>
	/// The bounds are centerY 0 to 3000, radius 0.01 to 1000 and height 0.1 to 2000. The center's X
	/// and Z are always zero.
	/// </summary>
	private void set(float _centerY, float _radius, float _height)
	{
		_centerY = Neumann.Clamp<float>(_centerY, 0f, 3000f);
		this.center = new Vector3(0f, _centerY, 0f);
		this.radius = Neumann.Clamp<float>(_radius, 0.01f, 1000f);
		this.height = Neumann.Clamp<float>(_height, 0.1f, 2000f);
	}

	public void SetCollisionParam(CharacterController _chrCtrl)
	{
		if (null == _chrCtrl)
		{
			return;
		}
		_chrCtrl.center = this.center;
		_chrCtrl.radius = this.radius;
		_chrCtrl.height = this.height;
	}

	/// <summary>
	/// The values 300, 300 and 500 lie inside those bounds, so they are stored unchanged as center
	/// y, radius and height.
	/// </summary>
	public static EnemyParameters CreateEnemyParam(EnemyID _enemy_id)
	{
		EnemyParameters enemyParameters = new EnemyParameters();
		enemyParameters.set(300f, 300f, 500f);
		return enemyParameters;
	}

	private Vector3 center = Vector3.zero;

	private float radius = 10f;

	private float height = 170f;

	private const float DEFAULT_RADIUS = 10f;

	private const float RADIUS_MIN = 0.01f;

	private const float RADIUS_MAX = 1000f;

	private const float DEFAULT_HEIGHT = 170f;

	private const float HEIGHT_MIN = 0.1f;

	private const float HEIGHT_MAX = 2000f;

	private const float CENTER_Y_MAX = 3000f;
}
