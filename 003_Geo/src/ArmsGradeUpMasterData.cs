/// <summary>
/// Turns one grade-up table row into a read-only object. It holds the base and target item master
/// IDs, the money cost and the recipe ID. It also packs five material/amount pairs and four
/// skill/level pairs into fixed arrays. Every slot is filled from its numbered column, so both
/// arrays always have full length.
/// </summary>
public class ArmsGradeUpMasterData
{
	public const int MAX_NEED_MATERIAL = 5;
	public const int MAX_ADD_SKILL = 4;

	private Geo.Common.Item.ArmsSkillStatusSimple[] array_arms_skill;
	private RecipeMaterial[] array_recipe_material;


	public ArmsGradeUpMasterData( Geo.MasterData.Arms_GradeUPData _data )
	{
		this.masterID = _data.BaseItemMasterID;
		this.targetMasterID = _data.TargetItemMasterID;
		this.needMoney = _data.Money;
		this.recipeID = _data.RecipeID;

		// The array length comes from MAX_NEED_MATERIAL and must match the five assignments below.
		// Adding a material column means raising the constant and adding a line.
		this.array_recipe_material = new RecipeMaterial[ MAX_NEED_MATERIAL ];
		this.array_recipe_material[ 0 ] = new RecipeMaterial( _data.MaterialID1, _data.MaterialAmount1 );
		this.array_recipe_material[ 1 ] = new RecipeMaterial( _data.MaterialID2, _data.MaterialAmount2 );
		this.array_recipe_material[ 2 ] = new RecipeMaterial( _data.MaterialID3, _data.MaterialAmount3 );
		this.array_recipe_material[ 3 ] = new RecipeMaterial( _data.MaterialID4, _data.MaterialAmount4 );
		this.array_recipe_material[ 4 ] = new RecipeMaterial( _data.MaterialID5, _data.MaterialAmount5 );

		this.array_arms_skill = new Geo.Common.Item.ArmsSkillStatusSimple[ MAX_ADD_SKILL ];
		// The cast to byte keeps only the low eight bits of the level, so a level of 300 would be
		// stored as 44.
		this.array_arms_skill[ 0 ] = new Geo.Common.Item.ArmsSkillStatusSimple( _data.ArmsSkillID1, (byte)_data.ArmsSkillLv1 );
		this.array_arms_skill[ 1 ] = new Geo.Common.Item.ArmsSkillStatusSimple( _data.ArmsSkillID2, (byte)_data.ArmsSkillLv2 );
		this.array_arms_skill[ 2 ] = new Geo.Common.Item.ArmsSkillStatusSimple( _data.ArmsSkillID3, (byte)_data.ArmsSkillLv3 );
		this.array_arms_skill[ 3 ] = new Geo.Common.Item.ArmsSkillStatusSimple( _data.ArmsSkillID4, (byte)_data.ArmsSkillLv4 );
	}

	public int masterID { get; private set; }


	public int targetMasterID { get; private set; }


	public int needMoney { get; private set; }


	/// <summary>
	/// Several rows can share a masterID, and FindMasterData uses this value to pick one of them.
	/// </summary>
	public byte recipeID { get; private set; }


	// 素材データリストはそのまま使用
	public RecipeMaterial[] arrayRecipeMaterial { get { return this.array_recipe_material != null ? this.array_recipe_material : null; } }

	// 追加する武器スキル・レベルリスト
	public Geo.Common.Item.ArmsSkillStatusSimple[] arrayArmsSkill { get { return this.array_arms_skill != null ? this.array_arms_skill : null; } }
}
