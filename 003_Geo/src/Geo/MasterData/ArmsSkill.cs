namespace Geo.MasterData
{
	/// <summary>
	/// 武器スキルマスターデータ
	/// </summary>
	public class ArmsSkill
	{
		/// <summary>
		/// ArmsSkill.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "ArmsSkill";
		/// <summary>
		/// ArmsSkill.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// ArmsSkill.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "ArmsSkill.txt". The base name must match the table file name exactly, because
			// it is not normalised here.
			get
			{
				// When IsFixedValueN is false, the effect value is expected to grow by
				// LevelUpValueN per level. A BaseSkillIdN of 0 means no source skill in that slot.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// Id of This Table
		/// </summary>
		public int ArmsSkillId { get; set; }
		/// <summary>
		/// UIに表示するスキル名
		/// </summary>
		public int NameId { get; set; }
		/// <summary>
		/// UIに表示する説明文
		/// </summary>
		public int CommentId { get; set; }
		/// <summary>
		/// UIなどで表示するスキル範囲
		/// </summary>
		public byte Range { get; set; }
		/// <summary>
		/// 武器のMAXレベル
		/// </summary>
		public byte MaxLevel { get; set; }
		/// <summary>
		/// 継承コストのスキルポイント値
		/// </summary>
		public int InheritCost { get; set; }
		/// <summary>
		/// 自由装着時の発動条件１　
		/// </summary>
		public int InvokeCondition1 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件の設定１
		/// </summary>
		public int Parameter1 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件２
		/// </summary>
		public int InvokeCondition2 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件の設定２
		/// </summary>
		public int Parameter2 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件３
		/// </summary>
		public int InvokeCondition3 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件の設定３
		/// </summary>
		public int Parameter3 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件４
		/// </summary>
		public int InvokeCondition4 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件の設定４
		/// </summary>
		public int Parameter4 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件５
		/// </summary>
		public int InvokeCondition5 { get; set; }
		/// <summary>
		/// 自由装着時の発動条件の設定５
		/// </summary>
		public int Parameter5 { get; set; }
		/// <summary>
		/// 効果１
		/// </summary>
		public int EffectId1 { get; set; }
		/// <summary>
		/// 効果値の設定１ 
		/// </summary>
		public int EffectValue1 { get; set; }
		/// <summary>
		/// 効果値の設定１ 固定値フラグ
		/// trueならLvUpによる増加がない固定値
		/// </summary>
		public bool IsFixedValue1 { get; set; }
		/// <summary>
		/// 効果値の設定１ レベルアップ増加値
		/// </summary>
		public int LevelUpValue1 { get; set; }
		/// <summary>
		/// 効果２
		/// </summary>
		public int EffectId2 { get; set; }
		/// <summary>
		/// 効果値の設定２
		/// </summary>
		public int EffectValue2 { get; set; }
		/// <summary>
		/// 効果値の設定２ 固定値フラグ
		/// trueならLvUpによる増加がない固定値
		/// </summary>
		public bool IsFixedValue2 { get; set; }
		/// <summary>
		/// 効果値の設定２ レベルアップ増加値
		/// </summary>
		public int LevelUpValue2 { get; set; }
		/// <summary>
		/// 効果３
		/// </summary>
		public int EffectId3 { get; set; }
		/// <summary>
		/// 効果値の設定３
		/// </summary>
		public int EffectValue3 { get; set; }
		/// <summary>
		/// 効果値の設定３ 固定値フラグ
		/// trueならLvUpによる増加がない固定値
		/// </summary>
		public bool IsFixedValue3 { get; set; }
		/// <summary>
		/// 効果値の設定３ レベルアップ増加値
		/// </summary>
		public int LevelUpValue3 { get; set; }
		/// <summary>
		/// 効果４
		/// </summary>
		public int EffectId4 { get; set; }
		/// <summary>
		/// 効果値の設定４
		/// </summary>
		public int EffectValue4 { get; set; }
		/// <summary>
		/// 効果値の設定４ 固定値フラグ
		/// trueならLvUpによる増加がない固定値
		/// </summary>
		public bool IsFixedValue4 { get; set; }
		/// <summary>
		/// 効果値の設定４ レベルアップ増加値
		/// </summary>
		public int LevelUpValue4 { get; set; }
		/// <summary>
		/// 派生前のスキルID１
		/// 0ならnone
		/// </summary>
		public int BaseSkillId1 { get; set; }
		/// <summary>
		/// 派生前のスキルID２
		/// 0ならnone
		/// </summary>
		public int BaseSkillId2 { get; set; }
		/// <summary>
		/// 派生前のスキルID３
		/// 0ならnone
		/// </summary>
		public int BaseSkillId3 { get; set; }
		/// <summary>
		/// 派生前のスキルID４
		/// 0ならnone
		/// </summary>
		public int BaseSkillId4 { get; set; }
	}
}
