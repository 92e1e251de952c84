using Geo.Common;
using UnityEngine;

/// <summary>
/// ロックオンの対象情報.
/// </summary>
public class LockonCameraParameter
{
	/// <summary>
	/// 無効なHoldParameter.
	/// </summary>
	public static readonly LockonCameraParameter InvalidParameter = new LockonCameraParameter(0.0f, null);

	/// <summary>
	/// ロックオンのポイント.
	/// </summary>
	public int Point { get; private set; }
	/// <summary>
	/// HoldParameterが指定できているかどうか
	/// </summary>
	public bool isValid
	{
		get
		{
			// Valid if the target has an ID or a positive point; the shared InvalidParameter has
			// point 0 and no target, so it is never valid.
			return fieldObjectId.Value != FieldObjectId.InvalidFieldObjectId.Value 
				||	Point > 0;
		}
	}
	/// <summary>
	/// ターゲットのロックオンモード.
	/// </summary>
	public LockonTarget.LockOnMode targetMode
	{
		get
		{
			// ターゲット情報がなければ見えないモードを返す.
			if( null == lockon_target )
			{
				return LockonTarget.LockOnMode.Invisible;
			}

			return lockon_target.lockOnMode;
		}
	}
	/// <summary>
	/// ロックオンターゲットのFieldObjectId.
	/// </summary>
	public FieldObjectId fieldObjectId
	{
		get
		{
			// ターゲット情報がなければ無効な値を返す.
			if( null == lockon_target )
			{
				return FieldObjectId.InvalidFieldObjectId;
			}

			return lockon_target.objectId;
		}
	}
	/// <summary>
	/// ロックオンターゲットの座標 ( エイム回避しないオブジェクトの中央位置を返す ).
	/// </summary>
	public Vector3 lockonPosition
	{
		get
		{
			if( null != lockon_target )
			{
				return lockon_target.transform.position;
			}

			return Vector3.zero;
		}
	}

	// 保持しているターゲット情報.
	private LockonTarget	lockon_target;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_point">ターゲットの優先度.</param>
	/// <param name="_lockon_target">ロックオンターゲット.</param>
	public LockonCameraParameter(float _point, LockonTarget _lockon_target)
	{
		SetParameter(_point, _lockon_target);
	}

	/// <summary>
	/// ロックオンのパラメータを設定する
	/// </summary>
	/// <param name="_point">ロックオンのポイント</param>
	/// <param name="_lockon_target">ロックオン情報の設定を行ったターゲット</param>
	public void SetParameter(float _point, LockonTarget _lockon_target)
	{
		// Points are stored as integers scaled by 100 so the sort comparer can subtract them;
		// fractions below 0.01 are dropped.
		Point			= (int)(_point*100.0f);
		lockon_target	= _lockon_target;
	}
}
