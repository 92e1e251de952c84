/*
 * Holds one UI RectTransform together with a suppression type and answers whether a screen point
 * touches it for a given check type. A Both entry matches every check type; other entries match
 * only their own type.
 */
using UnityEngine;

/// <summary>
/// カメラを抑制する対象の情報クラス.
/// </summary>
public class CameraSuppressionParameter
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_target">ターゲットとなるRectTransform.</param>
	/// <param name="_type">抑制対象のタイプ.</param>
	public CameraSuppressionParameter( RectTransform _target, CameraSuppressionType _type )
	{
		target	= _target;
		type	= _type;
	}

	/// <summary>
	/// 当たり判定を行う.
	/// </summary>
	/// <param name="_check_type">判定するタイプ.</param>
	/// <param name="_screen_position">当たり判定を行うスクリーン座標.</param>
	/// <returns>true:当たっている / false:当たっていない.</returns>
	public bool CheckCollision( CameraSuppressionType _check_type, Vector2 _screen_position )
	{
		// 対象のタイプ以外なら判定しない.
		if( CameraSuppressionType.Both != type && _check_type != type )			{ return false; }
		
		// The rectangle hit test itself is delegated to UIManager.RectangleContainsUI.
		bool is_collision = SingletonMonoBehaviour<UIManager>.Instance.RectangleContainsUI( ref target, ref _screen_position );
		
		if( true == is_collision )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Compares by reference, to find the entry belonging to a given RectTransform.
	/// </summary>
	public bool IsEqualTransform( RectTransform _target )
	{
		if( target == _target )
		{ 
			return true;
		}

		return false;
	}

	private RectTransform target;
	private CameraSuppressionType type;
}
