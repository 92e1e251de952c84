/// <summary>
/// ファクターのレシピのマスターデータFactor recipe master data.
/// </summary>
/// 
/// ファクター強化でマスターレシピの情報を取得するための処理
/// ファクターの強化で何を必要とするかの情報を管理して、
/// 取得するためのメソッド
public class AbyssFactorRecipeMaster
{
	public int RecipeID {get; private set;}
	public int NeedFactorID1 { get; private set; }
	/// <summary>
	/// Both required levels are bytes (0 to 255), copied from the row without range checks.
	/// </summary>
	public byte NeedFactorLv1 { get; private set; }
	public int NeedFactorID2 { get; private set; }
	public byte NeedFactorLv2 { get; private set; }
	public byte CostFP { get; private set; }
	public int CostItem1 { get; private set; }
	public int CostItem2 { get; private set; }
	public int CostItem3 { get; private set; }
	public int CostItem4 { get; private set; }

	public AbyssFactorRecipeMaster(Geo.MasterData.AbyssFactorRecipeData _load_data)
	{
		// A null row leaves every property at 0: RecipeID 0, no required factors, and zero FP and
		// item costs.
		if (_load_data == null)
			return;

		this.RecipeID = _load_data.RecipeID;
		this.NeedFactorID1 = _load_data.NeedFactorID1;
		this.NeedFactorLv1 = _load_data.NeedFactorLv1;

		this.NeedFactorID2 = _load_data.NeedFactorID2;
		this.NeedFactorLv2 = _load_data.NeedFactorLv2;

		this.CostFP = _load_data.CostFP;
		this.CostItem1 = _load_data.CostItem1;
		this.CostItem2 = _load_data.CostItem2;
		this.CostItem3 = _load_data.CostItem3;
		this.CostItem4 = _load_data.CostItem4;
	}


}
