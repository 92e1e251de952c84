/// <summary>
/// 武器スキルのマスター
/// </summary>
public class ArmsSkillMaster
{
	// 無効なID
	public const int INVALID_ARMS_SKILL_ID = 0;

	// 武器スキルID
	public readonly int ArmsSkillId;
	// 武器スキル名ID
	public readonly int NameId;
	// 武器スキルコメントID
	public readonly int CommentId;
	// 武器スキル最大レベル
	public readonly byte MaxLevel;
	// 武器スキルコスト
	public readonly int InheritCost;

	/// <summary>
	/// Raw IDs of up to four base skills, kept only until OnAttach resolves them into
	/// BaseSkillMasters.
	/// </summary>
	private int[] base_skill_ids;


	/// <summary>
	/// There is no null guard, so a null row throws at the first field read.
	/// </summary>
	public ArmsSkillMaster(Geo.MasterData.ArmsSkill _data)
	{
		this.ArmsSkillId = _data.ArmsSkillId;
		this.NameId = _data.NameId;
		this.CommentId = _data.CommentId;
		this.MaxLevel = _data.MaxLevel;
		this.InheritCost = _data.InheritCost;
		this.base_skill_ids = new int[]
		{
			_data.BaseSkillId1,
			_data.BaseSkillId2,
			_data.BaseSkillId3,
			_data.BaseSkillId4,
		};
	}


	/// <summary>
	/// 武器スキルベース
	/// </summary>
	public ArmsSkillMaster[] BaseSkillMasters { get; private set; }

	/// <summary>
	/// 武器スキルが複雑かどうか
	/// </summary>
	public bool isComplex
	{
		// False before OnAttach has run, and also after it when every base ID is 0 or below or is
		// not found.
		get
		{
			// マスターにあるベース武器のスキルがあるかどうか
			return this.BaseSkillMasters != null && this.BaseSkillMasters.Length > 0;
		}
	}

	/// <summary>
	/// ゲーム開始時Attach時
	/// </summary>
	public void OnAttach()
	{
		// Lookups go through MasterDataManager.armsSkillMasterManager, so the skills referenced
		// here must already be loaded there before OnAttach runs.
		System.Collections.Generic.List<ArmsSkillMaster> os_skill_master_list = new System.Collections.Generic.List<ArmsSkillMaster>();
		//base_skill_ids　リストの数だけ操作
		for (int i = 0, max = this.base_skill_ids.Length; i < max; ++i)
		{
			int os_skill_id = this.base_skill_ids[i];
			// An ID of 0 or below marks an empty slot and is skipped without a lookup.
			if (os_skill_id <= 0)
			{
				continue;
			}

			// ベースのスキルを取得
			ArmsSkillMaster os_skill_master = MasterDataManager.armsSkillMasterManager.Find(os_skill_id);
			// A missing ID is skipped, so the array can hold fewer than four entries; the ones it
			// keeps stay in slot order.
			if (os_skill_master == null) continue;
			
			os_skill_master_list.Add(os_skill_master);
		}

		//this.BaseSkillMastersに代入
		this.BaseSkillMasters = os_skill_master_list.ToArray();
	}
	
	/// <summary>
	/// 武器スキルの名前を取得
	/// </summary>
	/// <returns>The name.</returns>
	public string GetName()
	{
		// テキストマスターから武器スキル名をとってくる
		return Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.ArmsSkill, this.NameId);
	}

	/// <summary>
	/// 武器スキルのコメント取得
	/// </summary>
	/// <returns>The comment.</returns>
	public string GetComment()
	{
		// テキストマスターから武器のコメントをとってくる
		return Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.ArmsSkill, this.CommentId);
	}
}
