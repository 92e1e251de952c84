using UnityEngine;
using Geo.Common.Enemy;

/// <summary>
/// 当たり判定ボリュームの設定.
/// </summary>
[System.Serializable]
public class HitVolumeParam
{
	/// <summary>
	/// 部位ID.
	/// </summary>
	public EnemyPartsId partsId;

	/// <summary>
	/// 追従するボーン名.
	/// </summary>
	public string boneName = string.Empty;

	/// <summary>
	/// 部位破壊で判定を無くすか.
	/// </summary>
	public bool isDisableOnBreak;

	/// <summary>
	/// イベントで出し入れするボリュームか.
	/// </summary>
	public bool isEventVolume;

	/// <summary>
	/// 出し入れするイベント.
	/// </summary>
	public CollisionTimelineEventAttribute eventAttribute;
}

/// <summary>
/// 当たり判定コライダーに付けるボリューム情報.
/// </summary>
public class HitVolumeBase : MonoBehaviour
{
	[SerializeField]
	private HitVolumeParam hit_volume_param = new HitVolumeParam();

	public HitVolumeParam hitVolumeParam { get { return hit_volume_param; } }
}
