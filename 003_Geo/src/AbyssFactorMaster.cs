/// <summary>
/// ファクターのマスターデータ
/// </summary>
public class AbyssFactorMaster
{
	// 無効なID
	public const int INVALID_FACTOR_ID = 0;


	public AbyssFactorMaster(Geo.MasterData.AbyssFactorData _load_data)
	{
		// With null data every property keeps its default, so factorId equals INVALID_FACTOR_ID.
		if (_load_data == null) return;

		this.factorId = _load_data.FactorID;
		this.nameId = _load_data.NameID;
		this.limitLevel = _load_data.LimitLevel;
		// The raw table int is cast straight to the enum; an undefined value is kept as is, with
		// no check.
		this.mainCategory = (FactorMainCategory)_load_data.MainCategory;
	}


	/// <summary>
	/// ファクターID
	/// </summary>
	public int factorId { get; private set; }

	/// <summary>
	/// 名前ID
	/// </summary>
	public int nameId { get; private set; }

	/// <summary>
	/// レベルの上限
	/// </summary>
	public int limitLevel { get; private set; }

	/// <summary>
	/// ファクターメインカテゴリ
	/// </summary>
	public FactorMainCategory mainCategory { get; private set; }
}
