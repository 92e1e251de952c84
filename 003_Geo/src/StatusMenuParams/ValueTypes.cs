using Geo;

/// <summary>
/// ステータスメニューのパラメータ一覧など
/// </summary>
namespace StatusMenuParams
{
	/// <summary>
	/// 分数のパラメータ
	/// </summary>
	public enum ValueTypeFraction
	{
		/// <summary>
		/// 経験値
		/// </summary>
		Exp,
		/// <summary>
		/// HP
		/// </summary>
		Hp,
		/// <summary>
		/// OP
		/// </summary>
		Op,
		/// <summary>
		/// ミッションポイント
		/// </summary>
		MissionPoint,
	};

	/// <summary>
	/// 単体のパラメータ
	/// </summary>
	public enum ValueTypeSingle
	{
		/// <summary>
		/// レベル
		/// </summary>
		Level,
		/// <summary>
		/// ミッション回復時間
		/// </summary>
		MissionPointRecoverTimeSec,
		/// <summary>
		/// PAP値
		/// </summary>
		PAP,
		/// <summary>
		/// 格闘などの接近攻撃力
		/// </summary>
		MeleeAttack,
		/// <summary>
		/// 銃などの遠距離攻撃力
		/// </summary>
		GunsAttack,
		/// <summary>
		/// クリティカル発生率
		/// </summary>
		Critical,
		/// <summary>
		/// 毒付与率
		/// </summary>
		Venom,
		/// <summary>
		/// 猛毒付与率
		/// </summary>
		DeadlyVenom,
		/// <summary>
		/// 出血付与率
		/// </summary>
		Leak,
		/// <summary>
		/// 大量出血
		/// </summary>
		FatalLeak,
		/// <summary>
		/// 封印付与率
		/// </summary>
		Jamming,
		/// <summary>
		/// 麻痺付与率
		/// </summary>
		Stun,
		/// <summary>
		/// 必要回復ポイント
		/// </summary>
		RecoveryPoint,
	};
}
