using UnityEngine;
using Geo.Common;

/// <summary>
/// プレイヤー被ダメージ反応マスタクラス。
/// </summary>
internal class PlayerReceivingBodyMaster
{
	/// <summary>
	/// 指定テーブルレスポンスをもとに、マスターデータを構築する
	/// </summary>
	/// <param name="_data">テーブルケース</param>
	public PlayerReceivingBodyMaster( Geo.MasterData.PlayerReceivingBody _data )
	{
		// Passed through byte, so ids above 255 wrap before the enum cast.
		this.damageLevel	= (Geo.Common.GameParameter.DamageLevel)(byte)_data.DamageLevelId;
		this.inputStartTime = _data.InputStartTime;
		this.inputEndTime	= _data.InputEndTime;
	}


	/// <summary>
	/// 被ダメージレベル
	/// </summary>
	public GameParameter.DamageLevel damageLevel { get; private set; }

	/// <summary>
	/// 被ダメージ反応の始点
	/// </summary>
	public float inputStartTime { get; private set; }

	/// <summary>
	/// 被ダメージ反応の終点
	/// </summary>
	public float inputEndTime { get; private set; }


}
