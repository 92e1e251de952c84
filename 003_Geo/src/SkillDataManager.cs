/*
 * Loads four skill master tables (skills, per-level rows, recipes and effects) into ID-keyed
 * dictionaries and answers lookups over them, including building SkillDataForUI objects for
 * display. RequestLoadOnGameStart or LoadInitialDataCoroutine calls start_load_async. That method
 * clears each dictionary and gives one loader a path and a converter that fills that dictionary
 * from the loaded array. isReady turns true only when all four loaders report IsLoadEnd, and until
 * then the getters may hit empty dictionaries and return their fallback results. SkillDataForUI
 * and PremiseSkill call back into this singleton and into TextDataManager to resolve names, so
 * both managers need their data loaded before UI data is built.
 */
using System.Collections;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// スキル・スキルツリーマスターデータ管理クラス
/// </summary>
public class SkillDataManager : Singleton<SkillDataManager>, IMasterDataLoader, IReadyCheckable {
	/// <summary>スキルUI用スキルデータ</summary>
	public class SkillDataForUI {
		/// <summary>適用条件スキル情報</summary>
		public class PremiseSkill {
			/// <summary>
			/// isValidData stays false when the premise skill ID is 0 or the parameterless
			/// constructor is used. In that case the other properties keep their defaults: a null
			/// name, ID 0 and level 0.
			/// </summary>
			public bool isValidData { get; private set; }
			public string factorName { get; private set; }
			public int factorID { get; private set; }
			public int needLevel { get; private set; }

			public PremiseSkill() {
				this.isValidData = false;
			}

			/// <summary>
			/// An ID of 0 means no requirement, so the constructor returns early and the object is
			/// as invalid as the parameterless one. Any other ID resolves its name through
			/// GetFactorName, which gives an empty name if the skill table has no entry for the ID.
			/// </summary>
			public PremiseSkill(int _premise_skill_id, int _need_level) {
				if(_premise_skill_id == 0) {
					return;
				}
				this.isValidData = true;
				this.factorName = Singleton<SkillDataManager>.Instance.GetFactorName(_premise_skill_id);
				this.factorID = _premise_skill_id;
				this.needLevel = _need_level;
			}
		}

		/// <summary>スキル名</summary>
		public string skillName { get; private set; }
		/// <summary>スキルレベル</summary>
		public int skillLevel { get; private set; }
		/// <summary>最大スキルレベル</summary>
		public int skillLevelMax { get; private set; }
		/// <summary>フレーバーテキスト</summary>
		public string fravorText { get; private set; }
		/// <summary>効果テキスト1</summary>
		public string effectText1 { get; private set; }
		/// <summary>効果テキスト2</summary>
		public string effectText2 { get; private set; }
		/// <summary>効果テキスト3</summary>
		public string effectText3 { get; private set; }
		/// <summary>効果テキスト4</summary>
		public string effectText4 { get; private set; }
		/// <summary>効果テキスト5</summary>
		public string effectText5 { get; private set; }
		/// <summary>効果テキスト6</summary>
		public string effectText6 { get; private set; }
		/// <summary>効果テキスト7</summary>
		public string effectText7 { get; private set; }
		/// <summary>効果テキスト8</summary>
		public string effectText8 { get; private set; }

		/// <summary>取得コスト</summary>
		public int learnCost { get; private set; }
		/// <summary>取得条件1</summary>
		public PremiseSkill premise1 { get; private set; }
		/// <summary>取得条件2</summary>
		public PremiseSkill premise2 { get; private set; }

		/// <summary>スキルが持つ効果数</summary>
		public int validEffectNum { get; private set; }

		/// <summary>
		/// Both premises start as invalid placeholders, so UI code can read premise1 and premise2
		/// without null checks even when SetRecipeData is never called.
		/// </summary>
		public SkillDataForUI() {
			this.skillName = string.Empty;
			this.validEffectNum = 0;
			this.premise1 = new PremiseSkill();
			this.premise2 = new PremiseSkill();
		}

		/// <summary>
		/// Null input leaves the empty name and the zero max level set by the constructor.
		/// </summary>
		public void SetBaseData(AbyssFactorMaster _skill_data) {
			if(_skill_data == null) {
				return;
			}
			this.skillName = TextDataManager.Instance.GetCategorizeTextData(WordsAndTextCategory.Skill, _skill_data.nameId);
			this.skillLevelMax = _skill_data.limitLevel;
		}

		/// <summary>
		/// All eight effect slots are filled the same way: get_efffect_text builds the text, and
		/// validEffectNum grows by one for each slot whose effect ID is non-zero. For example,
		/// effect IDs 5, 12, 0, 0, 0, 0, 0, 0 give two texts, six empty strings and a
		/// validEffectNum of 2. The counter is incremented from its current value rather than
		/// assigned.
		/// </summary>
		public void SetLevelData(AbyssFactorLevelMaster _level_data) {
			if(_level_data == null) {
				return;
			}
			this.skillLevel = _level_data.CurrentLv;
			this.fravorText = TextDataManager.Instance.GetCategorizeTextData(WordsAndTextCategory.Skill, _level_data.FlavorTextID);
			// 1
			this.effectText1 = get_efffect_text(_level_data.EffectID1, _level_data.EffectValueText1);
			if(_level_data.EffectID1 != 0) {
				++this.validEffectNum;
			}
			// 2
			this.effectText2 = get_efffect_text(_level_data.EffectID2, _level_data.EffectValueText2);
			if(_level_data.EffectID2 != 0) {
				++this.validEffectNum;
			}
			// 3
			this.effectText3 = get_efffect_text(_level_data.EffectID3, _level_data.EffectValueText3);
			if(_level_data.EffectID3 != 0) {
				++this.validEffectNum;
			}
			// 4
			this.effectText4 = get_efffect_text(_level_data.EffectID4, _level_data.EffectValueText4);
			if(_level_data.EffectID4 != 0) {
				++this.validEffectNum;
			}
			// 5
			this.effectText5 = get_efffect_text(_level_data.EffectID5, _level_data.EffectValueText5);
			if(_level_data.EffectID5 != 0) {
				++this.validEffectNum;
			}
			// 6
			this.effectText6 = get_efffect_text(_level_data.EffectID6, _level_data.EffectValueText6);
			if(_level_data.EffectID6 != 0) {
				++this.validEffectNum;
			}
			// 7
			this.effectText7 = get_efffect_text(_level_data.EffectID7, _level_data.EffectValueText7);
			if(_level_data.EffectID7 != 0) {
				++this.validEffectNum;
			}
			// 8
			this.effectText8 = get_efffect_text(_level_data.EffectID8, _level_data.EffectValueText8);
			if(_level_data.EffectID8 != 0) {
				++this.validEffectNum;
			}
		}

		/// <summary>
		/// The effect name text is used as a format pattern, and the value text fills its {0}
		/// placeholder. For example, a name "Attack +{0}" with the value text "10%" gives "Attack
		/// +10%". Effect ID 0 returns an empty string before any lookup is made.
		/// </summary>
		private static string get_efffect_text(int _effect_id, int _value_text_id) {
			if(_effect_id == 0) {
				return string.Empty;
			}
			var effect_name = Singleton<SkillDataManager>.Instance.GetFactorEffectName(_effect_id);
			var value_text = TextDataManager.Instance.GetCategorizeTextData(WordsAndTextCategory.Skill, _value_text_id);
			return string.Format(effect_name, value_text);
		}

		/// <summary>
		/// The recipe's NeedFactorLv values are cast to int for PremiseSkill, and a NeedFactorID of
		/// 0 gives an invalid premise.
		/// </summary>
		public void SetRecipeData(AbyssFactorRecipeMaster _recipe_data) {
			if(_recipe_data == null) {
				return;
			}
			this.learnCost = _recipe_data.CostFP;
			this.premise1 = new PremiseSkill(_recipe_data.NeedFactorID1, (int)_recipe_data.NeedFactorLv1);
			this.premise2 = new PremiseSkill(_recipe_data.NeedFactorID2, (int)_recipe_data.NeedFactorLv2);
		}
	}

	/// <summary>レベル別のデータを扱うためのクラス</summary>
	private class LevelData {
		/// <summary>
		/// レベル別スキルデータ
		/// レベル指定で該当スキルマスタデータの取得に使用
		/// </summary>
		private Dictionary<int, AbyssFactorLevelMaster> dic_factor_level_data = new Dictionary<int, AbyssFactorLevelMaster>();

		public LevelData() {
		}

		/// <summary>
		/// レベル別データを追加する
		/// </summary>
		public void AddData(AbyssFactorLevelData _data) {
			if(_data == null) {
				return;
			}
			// レベルは一意なので同じものを格納させない
			if(this.dic_factor_level_data.ContainsKey(_data.CurrentLv)) {
				return;
			}
			// Rows are keyed by CurrentLv. Each row is wrapped in an AbyssFactorLevelMaster once
			// here, so GetData hands back the same wrapper on every call for that level.
			this.dic_factor_level_data.Add(_data.CurrentLv, new AbyssFactorLevelMaster(_data));
		}

		/// <summary>
		/// 対象レベルのスキルマスタデータを返す
		/// </summary>
		/// <param name="_level">該当スキルレベル</param>
		/// <returns>該当スキルレベルのデータ。無い場合、null</returns>
		public AbyssFactorLevelMaster GetData(int _level) {
			// Returns null for any level with no stored row. The callers in this class either
			// check for null or return it unchanged.
			AbyssFactorLevelMaster result;
			if(!this.dic_factor_level_data.TryGetValue(_level, out result)) {
				return null;
			}
			return result;
		}
	}

	/// <summary>インポートの設定</summary>
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.BYTES;

	/// <summary>スキルマスタデータ格納先</summary>
	private Dictionary<int, AbyssFactorMaster> dic_skill_data = new Dictionary<int, AbyssFactorMaster>();
	/// <summary>骸因子マスタデータ読み込みロード処理用</summary>
	private AsyncMasterDataLoader<AbyssFactorData> abyss_factor_master_data_loader = new AsyncMasterDataLoader<AbyssFactorData>();
	/// <summary>スキルレベル別スキルマスタデータ格納先</summary>
	private Dictionary<int, LevelData> dic_level_data = new Dictionary<int, LevelData>();
	/// <summary>骸因子レベル参照マスタデータ読み込みロード処理用</summary>
	private AsyncMasterDataLoader<AbyssFactorLevelData> abyss_factor_level_master_data_loader = new AsyncMasterDataLoader<AbyssFactorLevelData>();
	/// <summary>レシピスキルマスタデータ格納先</summary>
	private Dictionary<int, AbyssFactorRecipeMaster> dic_recipe_data = new Dictionary<int, AbyssFactorRecipeMaster>();
	/// <summary>骸因子レシピマスタデータ読み込みロード処理用</summary>
	private AsyncMasterDataLoader<AbyssFactorRecipeData> abyss_factor_recipe_master_data_loader = new AsyncMasterDataLoader<AbyssFactorRecipeData>();
	/// <summary>骸因子エフェクトスキルマスタデータ格納先</summary>
	private Dictionary<int, AbyssFactorEffectMaster> dic_effect_data = new Dictionary<int, AbyssFactorEffectMaster>();
	/// <summary>骸因子エフェクトマスタデータ読み込みロード処理用</summary>
	private AsyncMasterDataLoader<AbyssFactorEffectData> abyss_factor_effect_master_data_loader = new AsyncMasterDataLoader<AbyssFactorEffectData>();

	/// <summary>プロパティ：レディーチェック</summary>
	public bool isReady {
		// True only once all four loaders report IsLoadEnd. While any loader is still running,
		// lookups may see partial or empty dictionaries.
		get {
			return this.abyss_factor_master_data_loader.IsLoadEnd
			&& this.abyss_factor_level_master_data_loader.IsLoadEnd
			&& this.abyss_factor_recipe_master_data_loader.IsLoadEnd
			&& this.abyss_factor_effect_master_data_loader.IsLoadEnd;
		}
	}

	/// <summary>起動時にロードを完了しているかを返す</summary>
	public bool IsLoadEndOnStartup {
		get {
			return true;// このマスタは起動時ロードしないので常にtrueを渡しておく
		}
	}
	/// <summary>ゲーム開始時にのみロードを完了しているかを返す</summary>
	public bool IsLoadEndOnGameStart {
		get {
			// Game-start readiness equals isReady because all four tables are loaded in the
			// game-start phase.
			return this.isReady;
		}
	}

	/// <summary>
	/// 起動時には何もしないので空
	/// </summary>
	public void RequestLoadOnStartup() { }

	/// <summary>
	/// ゲーム開始時に呼ばれるロード処理
	/// </summary>
	public void RequestLoadOnGameStart() {
		// Every call restarts all four loads and first clears the current dictionaries, so lookups
		// fall back to their empty results until isReady turns true again.
		this.start_load_async();
	}

	/// <summary>
	/// 起動時には何もしないので空
	/// </summary>
	public void AttachOnStartup() { }

	/// <summary>
	/// ゲームデータのインスタン化は無いので空
	/// </summary>
	public void AttachOnGameStart() { }

	/// <summary>起動時ロード、読み込み待ち処理</summary>
	public IEnumerator LoadInitialDataCoroutine() {
		// Starts the same four loads as RequestLoadOnGameStart and then yields null on each
		// iteration until isReady is true. A caller driving this coroutine therefore resumes only
		// after all four tables are loaded.
		this.start_load_async();
		while(!this.isReady) {
			yield return null;
		}
	}

	/// <summary>
	/// 読み込み開始
	/// </summary>
	private void start_load_async() {
		// All four tables share this folder. Each path is the folder plus the table's
		// MASTER_BASE_NAME, and every load uses the same IMPORT_TYPE.
		string bytes_dir = "Data/MasterData/";
		// 骸因子マスタデータ
		this.dic_skill_data.Clear();
		string base_file_name = Geo.MasterData.AbyssFactorData.MASTER_BASE_NAME;
		// The converter is passed to the loader as a callback. Its bool result reports whether the
		// loaded array was non-null.
		this.abyss_factor_master_data_loader.Load(bytes_dir + base_file_name, SkillDataManager.IMPORT_TYPE, this.convert_to_base_data);

		// 骸因子レベル参照マスタデータ
		this.dic_level_data.Clear();
		base_file_name = Geo.MasterData.AbyssFactorLevelData.MASTER_BASE_NAME;
		this.abyss_factor_level_master_data_loader.Load(bytes_dir + base_file_name, SkillDataManager.IMPORT_TYPE, this.convert_to_level_data);

		// 骸因子レシピマスタデータ
		this.dic_recipe_data.Clear();
		base_file_name = Geo.MasterData.AbyssFactorRecipeData.MASTER_BASE_NAME;
		this.abyss_factor_recipe_master_data_loader.Load(bytes_dir + base_file_name, SkillDataManager.IMPORT_TYPE, this.convert_to_recipe_data);

		// 骸因子エフェクトマスタデータ
		this.dic_effect_data.Clear();
		base_file_name = Geo.MasterData.AbyssFactorEffectData.MASTER_BASE_NAME;
		this.abyss_factor_effect_master_data_loader.Load(bytes_dir + base_file_name, SkillDataManager.IMPORT_TYPE, this.convert_to_effect_data);
	}

	/// <summary>
	/// スキルマスタデータのコンバート処理
	/// </summary>
	private bool convert_to_base_data(AbyssFactorData[] _loaded_master_datas) {
		// A null array returns false and leaves the dictionary as cleared by start_load_async.
		// When a FactorID repeats, the first row is kept and later ones are skipped, so Add never
		// meets an existing key.
		if(_loaded_master_datas == null) {
			return false;
		}

		foreach(var data in _loaded_master_datas) {
			// 既にあったら処理しない
			if(this.dic_skill_data.ContainsKey(data.FactorID)) {
				continue;
			}
			this.dic_skill_data.Add(data.FactorID, new AbyssFactorMaster(data));
		}
		return true;
	}

	/// <summary>
	/// レベル別スキルマスタデータのコンバート処理
	/// </summary>
	private bool convert_to_level_data(AbyssFactorLevelData[] _loaded_master_datas) {
		if(_loaded_master_datas == null) {
			return false;
		}

		// The dictionary is cleared again here, so a second conversion replaces the per-level data
		// instead of adding rows to LevelData objects left from an earlier load.
		this.dic_level_data.Clear();
		// Rows are grouped by FactorID. The first row for a skill creates its LevelData, and every
		// row is then added under its level, so rows for skill 10 at levels 1 and 2 end up in one
		// LevelData holding both.
		foreach(var data in _loaded_master_datas) {
			// 該当スキルマスタIDがなければLevelDataクラスを作る
			if(!this.dic_level_data.ContainsKey(data.FactorID)) {
				this.dic_level_data.Add(data.FactorID, new LevelData());
			}
			this.dic_level_data[data.FactorID].AddData(data);
		}
		return true;
	}

	/// <summary>
	/// レシピスキルマスタデータのコンバート処理
	/// </summary>
	private bool convert_to_recipe_data(AbyssFactorRecipeData[] _loaded_master_datas) {
		// Null and duplicate handling is the same as for the base table, keyed by RecipeID.
		if(_loaded_master_datas == null) {
			return false;
		}

		foreach(var data in _loaded_master_datas) {
			// 既にあったら処理しない
			if(this.dic_recipe_data.ContainsKey(data.RecipeID)) {
				continue;
			}
			this.dic_recipe_data.Add(data.RecipeID, new AbyssFactorRecipeMaster(data));
		}
		return true;
	}

	/// <summary>
	/// エフェクトスキルマスタデータのコンバート処理
	/// </summary>
	private bool convert_to_effect_data(AbyssFactorEffectData[] _loaded_master_datas) {
		// Null and duplicate handling is the same as for the base table, keyed by EffectID.
		if(_loaded_master_datas == null) {
			return false;
		}

		foreach(var data in _loaded_master_datas) {
			// 既にあったら処理しない
			if(this.dic_effect_data.ContainsKey(data.EffectID)) {
				continue;
			}
			this.dic_effect_data.Add(data.EffectID, new AbyssFactorEffectMaster(data));
		}
		return true;
	}

	/// <summary>
	/// 該当レベルのスキルデータを取得
	/// </summary>
	/// <param name="_skill_base_id">ベースID</param>
	/// <param name="_level">レベル</param> 
	/// <param name="_skill_data">スキルのデータ</param>
	/// <returns>該当データがあるならtrue</returns>
	public bool TryGetSkillDataForUI(int _skill_base_id, int _level, out SkillDataForUI _skill_data) {
		// _skill_data always gets a fresh object, even when the method returns false, so the out
		// value is never null.
		_skill_data = new SkillDataForUI();
		// まず基本マスタを
		AbyssFactorMaster master_data;
		// Only a missing base skill makes the call fail. Missing level or recipe data still
		// returns true, with those fields left at their constructor defaults.
		if(!this.dic_skill_data.TryGetValue(_skill_base_id, out master_data)) {
			return false;
		}
		_skill_data.SetBaseData(master_data);

		// 該当レベルのデータマスタも保持してあれば
		LevelData level_data;
		if(this.dic_level_data.TryGetValue(_skill_base_id, out level_data)) {
			int level = _level == 0 ? 1 : _level;// レベル0のデータはないので1扱いにする
			var captured_data = level_data.GetData(level);
			if(captured_data != null) {
				_skill_data.SetLevelData(captured_data);
			}

			// レシピも
			int recipe_level = _level + 1;
			// The recipe comes from the row one level above the requested one. For _level 0, the
			// display data and the recipe both come from level 1's row. For _level 3, the display
			// uses level 3 and the recipe uses level 4's RecipeID. When no next-level row exists,
			// learnCost stays 0 and both premises stay invalid.
			captured_data = level_data.GetData(recipe_level);
			if(captured_data != null) {
				AbyssFactorRecipeMaster recipe_data;
				if(this.dic_recipe_data.TryGetValue(captured_data.RecipeID, out recipe_data)) {
					_skill_data.SetRecipeData(recipe_data);
				}
			}
		}

		return true;
	}

	/// <summary>
	/// スキルID → 該当カテゴリの文字列取得
	/// </summary>
	/// <param name="_factor_id">スキルID</param>
	/// <returns>名前の文字列</returns>
	public string GetFactorName(int _factor_id) {
		AbyssFactorMaster aSkillMaster;
		// An unknown ID returns an empty string without calling the text manager.
		if(!this.dic_skill_data.TryGetValue(_factor_id, out aSkillMaster)) {
			return string.Empty;
		}
		return TextDataManager.Instance.GetCategorizeTextData(WordsAndTextCategory.Skill, aSkillMaster.nameId);
	}

	/// <summary>
	/// スキルマスタから対象スキルの最大レベル取得
	/// </summary>
	/// <param name="_factor_id">スキルID</param>
	/// <returns>スキルレベルの最大値、該当スキルがなければ0</returns>
	public int GetLimitLevel(int _factor_id) {
		AbyssFactorMaster aSkillMaster;
		// An unknown skill gives 0, the same value as a skill whose limitLevel is 0.
		if(!this.dic_skill_data.TryGetValue(_factor_id, out aSkillMaster)) {
			return 0;
		}
		return aSkillMaster.limitLevel;
	}

	/// <summary>
	/// レベルアップ時に必要な情報を返す
	/// </summary>
	/// <param name="_factor_id">スキルID</param>
	/// <param name="_level">スキルレベル</param>
	/// <returns>該当スキルのデータ、該当なければ null</returns>
	public AbyssFactorRecipeMaster GetRecipeData(int _factor_id, int _level) {
		// Unlike TryGetSkillDataForUI, this uses _level as given, with no 0-to-1 or +1 adjustment,
		// so the caller chooses which level row supplies the RecipeID. The result is null if the
		// skill, the level row or the recipe is missing.
		LevelData level_data;
		if(!this.dic_level_data.TryGetValue(_factor_id, out level_data)) {
			return null;
		}
		var factor_data = level_data.GetData(_level);
		if(factor_data == null) {
			return null;
		}
		AbyssFactorRecipeMaster recipe_data;
		if(this.dic_recipe_data.TryGetValue(factor_data.RecipeID, out recipe_data)) {
			return recipe_data;
		}
		return null;
	}

	/// <summary>
	/// 効果ID→文字列取得
	/// </summary>
	/// <param name="_effect_id">効果ID</param>
	/// <returns>文字列、なければ空文字</returns>
	public string GetFactorEffectName(int _effect_id) {
		// Effect ID 0 marks an empty slot and returns an empty string before the dictionary
		// lookup.
		if(_effect_id == 0) {
			return string.Empty;
		}
		AbyssFactorEffectMaster effect_data;
		if(!this.dic_effect_data.TryGetValue(_effect_id, out effect_data)) {
			return string.Empty;
		}
		return TextDataManager.Instance.GetCategorizeTextData(WordsAndTextCategory.Skill, effect_data.NameID);
	}

	/// <summary>
	/// スキルカテゴリの取得
	/// </summary>
	/// <param name="_factor_id">スキルID</param>
	/// <returns>スキルカテゴリータイプ</returns>
	public FactorMainCategory GetCaterogy(int _factor_id) {
		AbyssFactorMaster aSkillMaster;
		// An unknown skill ID gives FactorMainCategory.Drive rather than a separate not-found
		// value.
		if (!this.dic_skill_data.TryGetValue(_factor_id, out aSkillMaster)) 
		{
			return FactorMainCategory.Drive;
		}
		return aSkillMaster.mainCategory;
	}

	/// <summary>
	/// 骸化ディバTimeLineID取得
	/// </summary>
	/// <param name="_factor_id">スキルID</param>
	/// <param name="_level">スキルレベル</param>
	/// <returns>ディバTimeLineID。対象が無い場合は0</returns>
	public int GetAbyssDrivaTimelineID(int _factor_id, int _level) {
		// Returns 0 when the skill or the exact level row is missing. _level is used without
		// adjustment.
		LevelData level_data;
		if(!this.dic_level_data.TryGetValue(_factor_id, out level_data)) {
			return 0;
		}
		var factor_data = level_data.GetData(_level);
		if(factor_data == null) {
			return 0;
		}
		return factor_data.MotionTimelineID;
	}
	
	/// <summary>
	/// 骸因子レベル参照マスタデータ取得
	/// </summary>
	/// <param name="_factor_id">スキルID</param>
	/// <param name="_level">スキルレベル</param>
	/// <returns>骸因子マスタデータ。対象が無い場合はnull</returns>
	public AbyssFactorLevelMaster GetFactorLevelData(int _factor_id, int _level) {
		// Returns the stored row for the exact level, or null when the skill or the level is
		// absent.
		LevelData level_data;		
		if(!this.dic_level_data.TryGetValue(_factor_id, out level_data)) {
			return null;
		}
		var factor_data = level_data.GetData(_level);
		return factor_data;
	}
}
