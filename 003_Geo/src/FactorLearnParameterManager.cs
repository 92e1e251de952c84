/*
 * Keeps the client's record of learned abyss factors (factor id to level) and of which factor sits
 * in each arms-form slot, and sends learn, equip and unequip requests that update those records
 * from the server's replies. SetLearnedFactorData and SetEquipFactor seed the two dictionaries;
 * ReqLearn leads to on_receive_param, which stores the new level, rebuilds the gear effect list,
 * charges factor points and reports to the caller. Equip and unequip replies arrive in
 * on_receive_equip and on_receive_unequip, which share callback_equip, and unequip also relies on
 * remove_category. Successful learn, equip and unequip replies end with set_abyss_drive, which
 * applies the factor in the slot of the player's current blade type.
 */
using System.Collections.Generic;
using Geo.Common.Packet.Utility;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using Geo.Server.MasterData;

/// <summary>
/// 深淵因子習得・装備クラス.
/// </summary>
public class FactorLearnParameterManager : SingletonMonoBehaviour<FactorLearnParameterManager>
{
	/// <summary>習得・装備レスポンスコールバック.</summary>
	public delegate void DelbackLearnResponse(bool _success, int _factor_id, int _level);
	/// <summary>
	/// One delegate type serves both equip and unequip results.
	/// </summary>
	public delegate void DelbackEquipResponse(bool _success);

	/// <summary>習得レスポンスコールバック.</summary>
	private DelbackLearnResponse callback_learn = null;
	/// <summary>
	/// Set when a learn request is sent and cleared at the top of on_receive_param whatever the
	/// result; a ReqLearn made in between gets (false, 0, 0) at once and sends nothing. Only
	/// learning uses this guard.
	/// </summary>
	private bool is_wait_response = false;

	/// <summary>装備レスポンスコールバック.</summary>
	private DelbackEquipResponse callback_equip = null;

	// 習得因子ディクショナリ情報（Key:因子ID, Value:因子レベル）.
	private Dictionary<int, int> dic_learn_data = new Dictionary<int, int>();
	/// 因子ギアエフェクトリスト.
	public IEnumerable<AbyssFactorEffect> listAbyssGearEffect = new List<AbyssFactorEffect>();

	/// 外しスロットセット.
	private GameParameter.ArmsFormCategory remove_category;
	/// <summary>
	/// Maps each arms-form slot to the factor id equipped in it, with at most one factor per slot.
	/// </summary>
	private Dictionary<GameParameter.ArmsFormCategory, int> dic_equip_data = new Dictionary<GameParameter.ArmsFormCategory, int>();

	private void Awake()
	{
		SetParent("GameManager");
	}

	/// <summary>
	/// 初回取得した因子データのレジストリ.
	/// </summary>
	/// <param name="_a_param"></param>
	public void SetLearnedFactorData(LearnAbyssFactorPacket.UnitPacket[] _a_param)
	{
		// A null array leaves the current learned data and gear effects untouched.
		if (_a_param == null)
		{
			return;
		}
		// The whole set is replaced; a repeated nonzero factor id in the array makes Add throw,
		// unlike SetEquipFactor, which skips repeats.
		dic_learn_data.Clear();
		foreach (LearnAbyssFactorPacket.UnitPacket unit in _a_param)
		{
			int factor_id = unit.FactorId;
			int level = unit.Level;
			if (factor_id == 0)
			{
				// An entry with a zero factor id is skipped; later entries are still loaded.
				continue;
			}

			dic_learn_data.Add(factor_id, level);
		}
		// Gear effects are rebuilt from the freshly loaded levels.
		decide_abyss_gear_effect();
	}

	public void ResetLearnedFactorData()
	{
		// Keys are kept and only levels drop to 0, so GetFactorLevel reports every factor as
		// unlearned; keys are copied first so the dictionary is not written while its own key
		// collection is being enumerated.
		List<int> key_list = new List<int>(dic_learn_data.Keys);
		foreach (int key in key_list)
		{
			dic_learn_data[key] = 0;
		}
	}

	/// <summary>
	/// 深淵ギアエフェクト判定.
	/// </summary>
	private void decide_abyss_gear_effect()
	{
		// With nothing learned, the effect list is emptied and the player controller is not
		// notified.
		if (dic_learn_data.Count == 0)
		{
			listAbyssGearEffect = new List<AbyssFactorEffect>();
			return;
		}

		List<AbyssFactorEffect> eff_list = new List<AbyssFactorEffect>();
		foreach (KeyValuePair<int, int> pair in dic_learn_data)
		{
			int factor_id = pair.Key;
			int level = pair.Value;
			var factor_category = SkillDataManager.Instance.GetCaterogy(factor_id);
			// Only factors whose main category is Gear contribute effects.
			if (factor_category != FactorMainCategory.Gear)
			{
				continue;
			}

			AbyssFactorLevelMaster factor_data = SkillDataManager.Instance.GetFactorLevelData(factor_id, level);
			// A factor with no level master row for its current level adds nothing.
			if (factor_data == null)
			{
				continue;
			}

			// Effects of all gear factors are concatenated in dictionary order, with no merging of
			// repeats.
			eff_list.AddRange(factor_data.listEffect);
		}

		this.listAbyssGearEffect = eff_list;
		// The player controller is notified only when a GameManager exists and has a player.
		if (SingletonMonoBehaviour<GameManager>.IsEntity &&
			null != SingletonMonoBehaviour<GameManager>.Instance.playerController)
		{
			SingletonMonoBehaviour<GameManager>.Instance.playerController.ChangeAbyssGearEffect();
		}
	}

	/// <summary>
	/// 因子レベル取得.
	/// </summary>
	/// <param name="_factor_id"></param>
	/// <returns></returns>
	public int GetFactorLevel(int _factor_id)
	{
		int level;
		if (dic_learn_data.TryGetValue(_factor_id, out level) == true)
		{
			return level;
		}

		// An unknown factor id reads as level 0, the same as unlearned.
		return 0;
	}

	/// <summary>
	/// 習得ステート計算.
	/// </summary>
	/// <param name="_factor_id"></param>
	/// <returns></returns>
	public SkillLearnState CalcFactorLearnState(int _factor_id)
	{
		// Learned factors are classed first: Gear factors always count as Equipped, and others
		// count as Equipped only if some slot holds them, otherwise Learned.
		int level = GetFactorLevel(_factor_id);
		if (level > 0)
		{
			var category = SkillDataManager.Instance.GetCaterogy(_factor_id);
			if (category == FactorMainCategory.Gear)
			{
				// 主因子ジャンルがギア（深度ギア）の場合は装備扱いとする.
				return SkillLearnState.Equipped;
			}
			if (check_equip(_factor_id))
			{
				return SkillLearnState.Equipped;
			}
			return SkillLearnState.Learned;
		}

		// Unlearned factors are judged by their level 1 recipe; without one the factor cannot be
		// learned.
		AbyssFactorRecipeMaster recipe = SkillDataManager.Instance.GetRecipeData(_factor_id, 1);
		if (recipe == null)
		{
			return SkillLearnState.Impossible;
		}

		bool is_learnable1 = true;
		// A prerequisite id of 0 means no requirement. For example, with NeedFactorID1 = 5 and
		// NeedFactorLv1 = 3 while factor 5 is at level 2, is_learnable1 becomes false and the
		// result is Impossible.
		if (recipe.NeedFactorID1 != 0)
		{
			int level1 = GetFactorLevel(recipe.NeedFactorID1);
			if (level1 < recipe.NeedFactorLv1)
			{
				is_learnable1 = false;
			}
		}

		bool is_learnable2 = true;
		if (recipe.NeedFactorID2 != 0)
		{
			int level2 = GetFactorLevel(recipe.NeedFactorID2);
			if (level2 < recipe.NeedFactorLv2)
			{
				is_learnable2 = false;
			}
		}

		if (is_learnable1 == true && is_learnable2 == true)
		{
			return SkillLearnState.Learnable;
		}

		return SkillLearnState.Impossible;
	}
	#region 因子習得
	#region 習得リクエスト

	public void ReqLearn(int _factor_id, DelbackLearnResponse _callback)
	{
		// A null callback or factor id 0 returns silently, with no callback.
		if (_callback == null || _factor_id == 0)
		{
			return;
		}

		if (is_wait_response == true)
		{
			_callback(false, 0, 0);
			return;
		}
		is_wait_response = true;

		// Kept so on_receive_param can report the outcome.
		callback_learn = _callback;
		LearnAbyssFactorReq req = new LearnAbyssFactorReq();
		req.FactorId = _factor_id;
		req.LearningType = LearnAbyssFactorReq.AbyssFactorLearningType.Learning;

		// リクエスト処理.
		ReqResTimeoutTask.Create(req, 118, on_receive_param);
	}

	// コールバック.
	private void on_receive_param(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_base)
	{
		// Cleared before any branch, so every reply, good or bad, allows the next learn request.
		is_wait_response = false;
		switch (_result)
		{
			case ReqResTimeoutResult.Success:
				break;
			case ReqResTimeoutResult.InvalidPacketCode:
			case ReqResTimeoutResult.Error:
			case ReqResTimeoutResult.Timeout:
			// Any result other than Success, including ones not listed, is reported as (false, 0,
			// 0).
			default:
				// レスポンスエラー
				if (callback_learn != null)
				{
					callback_learn(false, 0, 0);
				}
				return;
		}

		// レスポンス成功

		LearnAbyssFactorRes packet = (LearnAbyssFactorRes)_packet_base;
		if (packet == null)
		{
			if (callback_learn != null)
			{
				callback_learn(false, 0, 0);
			}
			return;
		}

		// 習得失敗時.
		if (packet.Result != (byte)RequestResult.Success)
		{
			if (callback_learn != null)
			{
				callback_learn(false, 0, 0);
			}
			return;
		}

		// 因子情報更新処理.
		int factor_id = packet.AbyssFactorId;
		int level = packet.Level;
		// The indexer either adds or overwrites, so a first learn and a level-up take the same
		// path.
		dic_learn_data[factor_id] = level;

		// 因子ギア情報取得.
		decide_abyss_gear_effect();

		// Learning a Gear factor marks the player status as needing a refresh.
		var category = SkillDataManager.Instance.GetCaterogy(factor_id);
		if (category == FactorMainCategory.Gear)
		{
			SingletonMonoBehaviour<PlayerStatusManager>.Instance.SetDirty();
		}

		// The recipe for the newly reached level supplies the factor point cost; if it is missing,
		// the caller gets false, while the level stored above and the rebuilt effects stay in
		// place.
		AbyssFactorRecipeMaster recipe = SkillDataManager.Instance.GetRecipeData(factor_id, level);
		if (recipe == null)
		{
			// AbyssFACTORマスター不一致
			if (callback_learn != null)
			{
				callback_learn(false, 0, 0);
			}
			return;
		}

		// ユーザー情報因子ポイント更新.
		SingletonMonoBehaviour<PlayerStatusManager>.Instance.UseFactorPoint(recipe.CostFP);

		// The caller is told before set_abyss_drive runs.
		if (callback_learn != null)
		{
			callback_learn(true, factor_id, level);
		}

		set_abyss_drive();
	}
	#endregion
	#endregion

	#region 装備
	/// <summary>
	/// 装備因子情報設定.
	/// </summary>
	/// <param name="_a_packet"></param>
	public void SetEquipFactor(
		EquipAbyssFactorPacket.UnitPacket[] _a_packet)
	{
		// Rebuilds the slot map; the first entry for a slot wins and later entries for the same
		// slot are skipped.
		dic_equip_data.Clear();
		foreach (var unit in _a_packet)
		{
			var form = (GameParameter.ArmsFormCategory)unit.ArmsForm;
			if (dic_equip_data.ContainsKey(form))
			{
				// エラーだがスルー.
				continue;
			}
			dic_equip_data.Add(form, unit.FactorId);
		}
	}

	private bool check_equip(int _factor_id)
	{
		// True if the factor sits in any slot, found by a linear scan of the values.
		return dic_equip_data.ContainsValue(_factor_id);
	}
	#region 装備リクエスト

	/// <summary>
	/// 装備リクエストを送る.
	/// </summary>
	public void ReqEquipFactor(int _factor_id, DelbackEquipResponse _callback)
	{
		// A null callback sends nothing; factor id 0 or a factor already in a slot is refused at
		// once with false. No pending-request guard applies here.
		if (_callback == null)
		{
			return;
		}

		if (_factor_id == 0 ||
			check_equip(_factor_id) == true)
		{
			_callback(false);
			return;
		}

		callback_equip = _callback;
		EquipAbyssFactorReq req = new EquipAbyssFactorReq();
		req.AbyssFactorId = _factor_id;
		// The request names only the factor; the slot to fill comes back in the reply's ArmsForm.
		req.EquipType = EquipAbyssFactorReq.EquipTypeCode.Equip;

		// リクエスト処理.
		ReqResTimeoutTask.Create(req, 119, on_receive_equip);
	}

	/// <summary>
	/// 装備レスポンスコールバック.
	/// </summary>
	private void on_receive_equip(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_base)
	{
		// Without a stored callback, the reply is ignored entirely and the slot map is not
		// updated.
		if (callback_equip == null)
		{
			return;
		}

		if (_result != ReqResTimeoutResult.Success)
		{
			callback_equip(false);
			return;
		}

		EquipAbyssFactorRes packet = _packet_base as EquipAbyssFactorRes;
		if (packet == null)
		{
			// パケット型不一致.
			callback_equip(false);
			return;
		}

		// 装備結果成功判定.
		if (packet.Result == RequestResult.Success)
		{
			GameParameter.ArmsFormCategory category = (GameParameter.ArmsFormCategory)(int)packet.ArmsForm;
			// The indexer overwrites whatever factor that slot held before.
			dic_equip_data[category] = packet.AbyssFactorId;
			callback_equip(true);
			set_abyss_drive();
		}
		else
		{
			callback_equip(false);
		}
	}
	#endregion
	#endregion

	#region 外し
	#region 外しリクエスト
	/// <summary>
	/// 外しリクエストを送る.
	/// </summary>
	public void ReqUnequipFactor(int _factor_id, DelbackEquipResponse _callback)
	{
		if (_callback == null)
		{
			return;
		}
		if (_factor_id == 0)
		{
			_callback(false);
			return;
		}
		callback_equip = _callback;

		// A category of 0 marks "not found". For example, with slot A holding factor 7,
		// unequipping 7 finds A, while unequipping 9 leaves 0 and is refused.
		GameParameter.ArmsFormCategory category = 0;
		foreach (var pair in dic_equip_data)
		{
			if (pair.Value == _factor_id)
			{
				category = pair.Key;
				break;
			}
		}

		if (category == 0)
		{
			// 装備されていない.
			_callback(false);
			return;
		}

		// Remembered so the reply handler knows which slot to clear.
		remove_category = category;

		EquipAbyssFactorReq req = new EquipAbyssFactorReq();
		req.EquipType = EquipAbyssFactorReq.EquipTypeCode.Unequip;
		// An unequip request names the slot, not the factor.
		req.Site = category;

		ReqResTimeoutTask.Create(req, 119, on_receive_unequip);
	}

	/// <summary>
	/// 外しレスポンスコールバック.
	/// </summary>
	private void on_receive_unequip(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_base)
	{
		if (callback_equip == null)
		{
			return;
		}

		if (_result != ReqResTimeoutResult.Success)
		{
			callback_equip(false);
			return;
		}

		EquipAbyssFactorRes packet = _packet_base as EquipAbyssFactorRes;
		if (packet == null)
		{
			// パケット型不一致.
			callback_equip(false);
			return;
		}

		// 外し結果成功判定.
		if (packet.Result == RequestResult.Success)
		{
			// On success the remembered slot is cleared, then the caller is told, then the drive
			// is refreshed.
			if (dic_equip_data.ContainsKey(remove_category) == true)
			{
				dic_equip_data.Remove(remove_category);
			}
			callback_equip(true);
			set_abyss_drive();
		}
		else
		{
			callback_equip(false);
		}
	}
	#endregion
	#endregion

	#region

	/// <summary>
	/// 因子ドライブ起動.
	/// </summary>
	private void set_abyss_drive()
	{
		// Requires GameManager.Instance.playerController to be set. The current blade type is
		// mapped to its arms form; an empty slot or a factor at level 0 removes the drive. For
		// example, if slot X holds factor 12 at level 3, the call is SetAbyssDrive(12, 3).
		var bladeType = SingletonMonoBehaviour<GameManager>.Instance.playerController.bladeType;
		GameParameter.ArmsFormCategory armsForm = PlayerControllerUtilities.BladeTypeToArmsForm(bladeType);

		int factor_id;
		if (dic_equip_data.TryGetValue(armsForm, out factor_id) == false)
		{
			SingletonMonoBehaviour<GameManager>.Instance.playerController.RemoveAbyssDrive();
			return;
		}

		int factor_lv = GetFactorLevel(factor_id);
		if (factor_lv == 0)
		{
			SingletonMonoBehaviour<GameManager>.Instance.playerController.RemoveAbyssDrive();
			return;
		}

		SingletonMonoBehaviour<GameManager>.Instance.playerController.SetAbyssDrive(factor_id, factor_lv);
	}

	public int GetEquipAbyssDriveFactorId(GameParameter.ArmsFormCategory _arms_form)
	{
		int factor_id;
		// An empty slot yields 0.
		if (dic_equip_data.TryGetValue(_arms_form, out factor_id) == false)
		{
			return 0;
		}

		return factor_id;
	}
	#endregion
}
