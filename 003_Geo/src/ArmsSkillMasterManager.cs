/*
 * Loads the arms skill table asynchronously at game start into a dictionary keyed by skill ID,
 * then links each skill to its base skills. RequestLoadOnGameStart starts the loader on the
 * resources path. loaded_callback wraps each row with a nonzero ID in an ArmsSkillMaster; a later
 * row with the same ID replaces the earlier one. AttachOnGameStart calls OnAttach on each entry,
 * so it belongs after loading has ended. The startup phase does nothing and always reports done,
 * so isReady tracks the loader alone.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common.Tools;
using Geo.Server.MasterData;
/// <summary>
/// 武器スキルマスター管理Manager.
/// </summary>
/// 武器のスキルの情報を取得するクラス
public class ArmsSkillMasterManager : IMasterDataLoader, IReadyCheckable
{
	// マスターデータのパス
	private readonly string MASTER_DATA_PATH = "Data/MasterData/" + Geo.MasterData.ArmsSkill.MASTER_BASE_NAME;
	
	// マスターデータの非同期での読み込み型
	private AsyncMasterDataLoader<Geo.MasterData.ArmsSkill> master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.ArmsSkill>();
	// 武器スキルマスターの辞書キーは武器スキルID
	private Dictionary<int, ArmsSkillMaster> dic_master = new Dictionary<int, ArmsSkillMaster>();

	public bool isReady
	{
		get
		{
			return this.IsLoadEndOnStartup && this.IsLoadEndOnGameStart;
		}
	}

	public bool IsLoadEndOnStartup
	{
		get
		{
			return true;
		}
	}

	public void RequestLoadOnStartup()
	{

	}
	
	public bool IsLoadEndOnGameStart
	{
		get
		{
			return this.master_data_loader.IsLoadEnd;
		}
	}

	public void RequestLoadOnGameStart()
	{
		TSVTextDataImporter.ImportType import_type = TSVTextDataImporter.ImportType.RESOURCES;
		this.master_data_loader.Load(MASTER_DATA_PATH, import_type, this.loaded_callback);
	}

	public void AttachOnStartup()
	{

	}

	public void AttachOnGameStart()
	{
		foreach (KeyValuePair<int, ArmsSkillMaster> each in this.dic_master)
		{
			each.Value.OnAttach();
		}
	}

	private bool loaded_callback(Geo.MasterData.ArmsSkill[] _loaded_master_datas)
	{
		// Null or empty input returns false and leaves the dictionary unchanged.
		if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) return false;
		
		for (int i = 0, max = _loaded_master_datas.Length; i < max; ++i)
		{
			
			Geo.MasterData.ArmsSkill master_data = _loaded_master_datas[i];
			if (master_data.ArmsSkillId == ArmsSkillMaster.INVALID_ARMS_SKILL_ID)//武器スキルの無効なIDと同じIDの場合はIDがないということ
			{
				continue;
			}

			ArmsSkillMaster convert_data = new ArmsSkillMaster(master_data);
			// ここまで来たら追加
			int arms_skill_id = convert_data.ArmsSkillId;
			this.dic_master[arms_skill_id] = convert_data;
		}

		return true;
	}
	
	/// <summary>
	/// 武器のスキルを取得
	/// </summary>
	/// <returns>Found.</returns>
	/// <param name="_arms_skill_id">武器スキルのID.</param>
	public ArmsSkillMaster Find(int _arms_skill_id)
	{
		// An unknown ID, including 0, gives null rather than throwing.
		if (!this.dic_master.ContainsKey(_arms_skill_id)) return null;

		return this.dic_master[_arms_skill_id];
	}
}
