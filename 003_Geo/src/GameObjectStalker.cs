using UnityEngine;

/// <summary>
/// 指定した Transform の位置と回転に毎フレーム追従する
/// </summary>
public class GameObjectStalker : MonoBehaviour
{
	private Transform target;

	/// <summary>
	/// 追従先を設定( null で追従しない )
	/// </summary>
	public void SetTarget( Transform _target )
	{
		target = _target;
		follow();
	}

	private void LateUpdate()
	{
		follow();
	}

	private void follow()
	{
		if( null == target )
		{
			return;
		}
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
}
