/*
 * Holds the inputs for one attribute enhancement: the weapon category, a before and after value
 * used only for display, the held and required count for each material rank, and the held and
 * required coin. The constructor sets the category, the display values and the coin, and
 * SetMaterial fills one rank's pair per call. IsCanEnhance should therefore be asked only after
 * every needed rank has been set.
 */
using Geo.Common.GameParameter;

/// <summary>
/// 属性強化に必要なパラメータ.
/// </summary>
public struct AttributeEnhanceParameter
{
	/// <summary>
	/// 武器カテゴリ.
	/// </summary>
	public ArmsCategory armsCategory { get; private set; }

	/// <summary>
	/// [UIのみ.]変更前のパラメータ.
	/// </summary>
	public int paramBefore { get; private set; }

	/// <summary>
	/// [UIのみ.]変更後のパラメータ.
	/// </summary>
	public int paramAfter { get; private set; }

	/// <summary>
	/// アイテムの現在数.Eランク専用.
	/// </summary>
	public int itemCurrentNumE { get; private set; }

	/// <summary>
	/// アイテムの必要数.Eランク専用.
	/// </summary>
	public int itemNeedNumE { get; private set; }

	/// <summary>
	/// アイテムの現在数.Dランク専用.
	/// </summary>
	public int itemCurrentNumD { get; private set; }

	/// <summary>
	/// アイテムの必要数.Dランク専用.
	/// </summary>
	public int itemNeedNumD { get; private set; }

	/// <summary>
	/// アイテムの現在数.Cランク専用.
	/// </summary>
	public int itemCurrentNumC { get; private set; }

	/// <summary>
	/// アイテムの必要数.Cランク専用.
	/// </summary>
	public int itemNeedNumC { get; private set; }

	/// <summary>
	/// アイテムの現在数.Bランク専用.
	/// </summary>
	public int itemCurrentNumB { get; private set; }

	/// <summary>
	/// アイテムの必要数.Bランク専用.
	/// </summary>
	public int itemNeedNumB { get; private set; }

	/// <summary>
	/// アイテムの現在数.Aランク専用.
	/// </summary>
	public int itemCurrentNumA { get; private set; }

	/// <summary>
	/// アイテムの必要数.Aランク専用.
	/// </summary>
	public int itemNeedNumA { get; private set; }

	/// <summary>
	/// アイテムの現在数.SPランク専用.
	/// </summary>
	public int itemCurrentNumSP { get; private set; }

	/// <summary>
	/// アイテムの必要数.SPランク専用.
	/// </summary>
	public int itemNeedNumSP { get; private set; }

	/// <summary>
	/// 所持アーマコイン.
	/// </summary>
	public long hasFC { get; private set; }

	/// <summary>
	/// 強化に必要なフェンリルコイン数.
	/// </summary>
	public long needFC { get; private set; }

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AttributeEnhanceParameter (ArmsCategory _category, int _param_before, int _param_after, long _current_fc, long _need_fc) : this()
	{
		// The : this() call zero-fills every auto-property first, which C# requires before a
		// struct constructor may assign them, so each rank's counts stay 0 until SetMaterial fills
		// them.
		armsCategory = _category;
		paramBefore = _param_before;
		paramAfter = _param_after;
		hasFC = _current_fc;
		needFC = _need_fc;
	}

	/// <summary>
	/// 素材を設定.
	/// </summary>
	public void SetMaterial (
		ArmsAttributeEnhanceMaterialType _type,
		int _current,
		int _need
	)
	{
		// Each material type overwrites the current and need pair of exactly one rank, and
		// Material_S maps to the SP fields. A type not matched here leaves every field unchanged,
		// and a second call for the same type replaces the earlier pair.
		switch (_type)
		{
		case ArmsAttributeEnhanceMaterialType.Material_A:
			itemCurrentNumA = _current;
			itemNeedNumA = _need;
			break;

		case ArmsAttributeEnhanceMaterialType.Material_B:
			itemCurrentNumB = _current;
			itemNeedNumB = _need;
			break;

		case ArmsAttributeEnhanceMaterialType.Material_C:
			itemCurrentNumC = _current;
			itemNeedNumC = _need;
			break;

		case ArmsAttributeEnhanceMaterialType.Material_D:
			itemCurrentNumD = _current;
			itemNeedNumD = _need;
			break;

		case ArmsAttributeEnhanceMaterialType.Material_E:
			itemCurrentNumE = _current;
			itemNeedNumE = _need;
			break;

		case ArmsAttributeEnhanceMaterialType.Material_S:
			itemCurrentNumSP = _current;
			itemNeedNumSP = _need;
			break;
		}
	}

	/// <summary>
	/// 強化可能かどうかを判定します.
	/// </summary>
	public bool IsCanEnhance ()
	{
		// Returns false at the first rank whose need exceeds what is held, and ranks never set
		// compare 0 with 0 and pass. For example, itemNeedNumB 3 with itemCurrentNumB 2 returns
		// false before the coin check is reached.
		if (itemNeedNumA > itemCurrentNumA) {
			return false;
		}

		if (itemNeedNumB > itemCurrentNumB) {
			return false;
		}

		if (itemNeedNumC > itemCurrentNumC) {
			return false;
		}

		if (itemNeedNumD > itemCurrentNumD) {
			return false;
		}

		if (itemNeedNumE > itemCurrentNumE) {
			return false;
		}

		if (itemNeedNumSP > itemCurrentNumSP) {
			return false;
		}

		// Coin is compared last, as long values, and a needFC equal to hasFC still allows the
		// enhancement.
		if (needFC > hasFC) {
			return false;
		}
		return true;
	}
}
