/*
 * Keeps the data of the locally controlled player and a dictionary of other players and APCs keyed
 * by field object id, and builds or destroys their PlayerControllers as network packets arrive.
 * Entrant packets create a FieldPlayerData, register it in the dictionary and on the minimap,
 * create a controller, and then wire position, arms, hit collision, equipment and voice onto it.
 * Exit packets and re-entrant reconciliation clean up the minimap and received parameters before
 * destroying the controller. Per-player event packets are looked up by id and forwarded to the
 * matching FieldPlayerData. Every half second Update limits how many other players are rendered
 * and starts asynchronous model loads for those that should appear. AttachOwnPlayer must have run
 * before the entrant response, APC pop and all-target visibility calls, because they read
 * fieldOwnPlayerData without a null check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フィールド上のプレイヤー関連を管理する
/// </summary>
public class FieldPlayerManager : SingletonDeletableMonoBehaviour<FieldPlayerManager>
{
	/// <summary>表示対象</summary>
	public enum VisibleTarget
	{
		/// <summary>
		/// Any mode other than OnlyOther also changes the own player in SetVisiblePlayer and
		/// SetVisiblePlayerName.
		/// </summary>
		All,		///< 自分も含めて全部
		OnlyOther,	///< 他人だけ
	}

	/// <summary>他のプレイヤー名のプレフィックス</summary>
	private const string OTHER_PLAYER_PREFIX = "OtherPC(";

	/// <summary>無効なプレイヤーId</summary>
	private const int INVALID_PLAYER_ID = -1;

	/// <summary>APCのリソースパスのルート</summary>
	private const string ApcPathRoot = "Character/NPC/";

	/// <summary>現在操作しているプレイヤーのフィールドオブジェクトId</summary>
	private Geo.Common.FieldObjectId current_own_object_id = Geo.Common.FieldObjectId.InvalidFieldObjectId;

	#region field_param_dictionary

	/// <summary>フィールド他プレイヤーパラメータの入れ物<FieldObjectId, 情報/></summary>
	private Dictionary<Geo.Common.FieldObjectId, FieldPlayerData> dic_field_other_players = new Dictionary<Geo.Common.FieldObjectId, FieldPlayerData>();

	/// <summary>他人が出したAPCのfieldObjectId</summary>
	private List<Geo.Common.FieldObjectId> list_apc_field_object_ids = new List<Geo.Common.FieldObjectId>();

	#endregion

	/// <summary>表示計算用の表示リスト</summary>
	private List<FieldPlayerData> temp_calculate_visible_list = new List<FieldPlayerData>();

	/// <summary>表示計算用の非表示リスト</summary>
	private List<FieldPlayerData> temp_calculate_nonvisible_list = new List<FieldPlayerData>();

	/// <summary>他プレイヤーが見つからなかった時の名前</summary>
	private readonly string ERROR_OTHER_NAME = "IamOtherPlayer";

	/// <summary>現在の自分のパラメータ</summary>
	public FieldPlayerData fieldOwnPlayerData { get; private set; }

	/// <summary>他プレイヤーの表示計算を行う間隔</summary>
	private const float RecastTime = 0.5f;

	/// <summary>
	/// Seconds gathered since the last visibility pass; ResetOtherPlayerVisible sets it straight to
	/// RecastTime so that the next frame's delta pushes it past the threshold.
	/// </summary>
	private float current_time = 0f;

	/// <summary>屋内の街で腕を出すかどうか</summary>
	public bool IsShowArmsInCity { get; private set; }

	/// <summary>
	/// Parents this singleton under the GameManager object as soon as it is created, before any
	/// Update runs.
	/// </summary>
	private void Awake()
	{
		this.SetParent("GameManager");
	}

	private void Update()
	{
		// Frame time is added every frame, so the pass rate depends on elapsed seconds rather than
		// frame count.
		this.current_time += Time.deltaTime;

		// The comparison is strictly greater than. At about 0.0167 s per frame, the pass runs on
		// the frame where the total first exceeds 0.5, roughly every 31 frames.
		if (this.current_time > RecastTime)
		{
			// 一定間隔で表示計算を行う
			this.update_other_player_visible();
			// Resetting to zero instead of subtracting RecastTime drops the overshoot, so passes
			// drift slightly later than every 0.5 s.
			this.current_time = 0f;
		}
	}


#region Renderのvisible切り替え関連


	/// <summary>
	/// 他プレイヤーの表示計算を更新する
	/// 距離・プライオリティ順で表示を出す数を制限する
	/// </summary>
	private void update_other_player_visible()
	{
		// 可視解除クラスが無いと有効にしない
		if (!SingletonDeletableMonoBehaviour<VisibleResrictionManager>.IsEntityInstance)
		{
			// Without a VisibleResrictionManager instance the pass does nothing, and every
			// renderer keeps whatever state it had.
			return;
		}

		// Both lists are reused between passes to avoid new allocations, so they must be emptied
		// before they are filled again.
		temp_calculate_visible_list.Clear();
		temp_calculate_nonvisible_list.Clear();

		// Entries with null data or no rendering priority parameter are skipped, and their
		// renderer state is left untouched this pass.
		var elem = this.dic_field_other_players.GetEnumerator();

		while (elem.MoveNext())
		{
			var player_data = elem.Current.Value;

			if (player_data == null)
			{
				continue;
			}
			if (player_data.renderingPriorityParameter == null)
			{
				continue;
			}

			// 表示計算
			var visible = player_data.renderingPriorityParameter.CalculateValuation(
					SingletonMonoBehaviour<GameManager>.Instance.player.transform.position,
					SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.isVisiblePlayerSecondArea);

			// Players judged not visible only join the hidden list when they have a model or a
			// load in progress, because a player with neither has nothing to hide.
			if (visible)
			{// si:表示する条件

				// visibleリストに入れる
				temp_calculate_visible_list.Add(player_data);
			}
			else if (player_data.playerController.hasModelData ||
					player_data.isModelStructuring)
			{// si:視界外の非表示で、モデルデータがある

				// invisibleリストに入れる
				temp_calculate_nonvisible_list.Add(player_data);
			}
		}

		// display_max is the number of other players allowed on screen at once.
		var display_max = SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.visiblePlayerMax;

		// Case where every visible candidate fits. For example, with a max of 10 and 6 candidates,
		// all 6 are shown, leaving 4 spare slots for hidden players who keep their models.
		if (temp_calculate_visible_list.Count <= display_max)
		{// si:目標表示数<=表示したい数
			for (var i = 0; i < temp_calculate_visible_list.Count; ++i)
			{
				var pd = temp_calculate_visible_list[i];
				this.show_player(pd);
			}

			// Spare slots: hidden players within this count keep their loaded models so they can
			// reappear without reloading.
			var nonvisible_max = display_max - temp_calculate_visible_list.Count;

			// 可視中プレイヤーが減ると可視プレイヤーの上限が増えるので非可視プレイヤーのリストを距離順にソートする
			temp_calculate_nonvisible_list.Sort(
				(a, b) =>
				{
					// Squared distances order players the same way real distances would, nearest
					// first, without a square root.
					var a_sqrLength = a.renderingPriorityParameter.sqrLength;
					var b_sqrLength = b.renderingPriorityParameter.sqrLength;

					return a_sqrLength.CompareTo(b_sqrLength);
				});

			// bのリストから、「データが展開されているプレイヤー」を (a - 表示数) 人選ぶ
			var selected_num = 0;
			for (var i = 0; i < temp_calculate_nonvisible_list.Count; ++i)
			{
				var pd = temp_calculate_nonvisible_list[i];
				// Players whose load is still in progress and who have no model yet are left
				// alone, and they use none of the spare slots.
				if (!pd.playerController.hasModelData)
				{
					continue;
				}

				// After the nearest nonvisible_max loaded players, the rest lose their models.
				// With 4 spare slots, the 5th nearest onward go through RemoveModels.
				if (selected_num >= nonvisible_max)
				{// si:閾値を越えている
					this.hide_player(pd, true);
				}
				else
				{// si:閾値を越えていない
					// These players are hidden but keep their model data as a cache for when they
					// come back into view.
					this.hide_player(pd, false);
					selected_num += 1;
				}
			}
		}
		else
		{// si:目標表示数>表示したい数
			// Case where candidates outnumber the limit. With a max of 10 and 14 candidates, the
			// 10 with the highest relationPoint are shown and the other 4 are hidden with their
			// models removed.
			var visible_counter = 0;

			// 優先順位でソートする
			temp_calculate_visible_list.Sort(
				(a, b) =>
				{
					// Comparing b to a gives descending relationPoint order. List.Sort is not
					// stable, so players with equal points may swap places between passes.
					return b.renderingPriorityParameter.relationPoint.CompareTo(a.renderingPriorityParameter.relationPoint);
				});

			for (var i = 0; i < temp_calculate_visible_list.Count; ++i)
			{
				var pd = temp_calculate_visible_list[i];

				// This reads visiblePlayerMax again rather than display_max; the two are the same
				// unless the manager changes the value during the pass.
				if (visible_counter < SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.visiblePlayerMax)
				{// si: 見えて良い数より少ない
					this.show_player(pd);
					visible_counter += 1;
				}
				else
				{// si:見えて良い数以上
					this.hide_player(pd, true);
				}
			}

			// With no spare slots in this case, every out-of-view player that holds a model has it
			// removed.
			for (var i = 0; i < temp_calculate_nonvisible_list.Count; ++i)
			{
				var pd = temp_calculate_nonvisible_list[i];
				if (pd.playerController.hasModelData)
				{
					this.hide_player(pd, true);
				}
			}
		}
	}

	/// <summary>
	/// プレイヤーの表示を開始する
	/// </summary>
	/// <param name="_player_data">プレイヤー情報</param>
	private void show_player(FieldPlayerData _player_data)
	{
		// show_player handles three states. An already visible renderer only has its shadow
		// refreshed. A player without a model gets a load request and stays hidden until a later
		// pass. A loaded but hidden model is shown.
		if (_player_data.playerController.isVisibleRenderer)
		{// si:見えている

			// 影のvisibleだけ切り替える
			_player_data.playerController.SetVisibleShadow(SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.isVisibleShadow);
		}
		else if (!_player_data.playerController.hasModelData)
		{// si:データを持ってない

			// APC models are loaded from a resource path taken from their setting master, and
			// player models through AsyncOtherPlayerCreator. Both requests are ignored while
			// isModelStructuring is set.
			if (_player_data.isApcModelPlayer)
			{
				// APC
				this.RequestLoadApcModel(
					_player_data.fieldObjectId, 
					_player_data.apcSettingMaster);
			}
			else
			{
				// プレイヤー要求
				this.RequestLoadPlayerModel(_player_data.fieldObjectId);
			}
		}
		else
		{
			// When isCanVisible is off, the player stays hidden. CallArmsReVisible and
			// CallCharacterModelReVisible resend visibility once the controller is ready.
			if (_player_data.playerController.isCanVisible)
			{// si:表示フルフラグon
				var controller = _player_data.playerController;

				controller.SetVisible(true);
				controller.SetUINameActive(true);

				// 影のvisibleだけ切り替える
				_player_data.playerController.SetVisibleShadow(SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.isVisibleShadow);
			}
		}
	}

	/// <summary>
	/// プレイヤーの表示を非表示にする
	/// </summary>
	/// <param name="_player_data">プレイヤー情報</param>
	/// <param name="_is_remove_model">モデルを削除するか</param>
	private void hide_player(FieldPlayerData _player_data, bool _is_remove_model)
	{
		// hide_player either only hides the renderer or also removes the models, depending on
		// _is_remove_model.
		var controller = _player_data.playerController;

		// Because of this early return, a player whose renderer is already hidden keeps its model
		// even when removal is requested.
		if (!controller.isVisibleRenderer)
		{// si:非表示

			// 何もしない
			return;
		}

		if (_is_remove_model)
		{
			// Models are removed only when model data exists, the controller can be visible and no
			// load is running. In any other state the renderer is just hidden, so an in-progress
			// build is not interrupted.
			if (!_player_data.playerController.hasModelData ||
				!_player_data.playerController.isCanVisible ||
				_player_data.isModelStructuring)
			{
				// モデルデータが無いか訪問モードでない
				controller.SetVisible(false);
			}
			else
			{
				// モデルデータが削除されていない
				controller.RemoveModels();
			}
		}
		else
		{
			controller.SetVisible(false);
		}

		// Every path that reaches this point also turns off the name plate and the shadow.
		controller.SetUINameActive(false);
		controller.SetVisibleShadow(false);
	}

#endregion


	/// <summary>
	/// 訪問順序の関係で
	/// PlayerControllerの初回呼び出しを行えなかったプレイヤー用に
	/// 非表示になっている場合はもう一回可視化フラグを送る
	/// </summary>
	/// <param name="_field_object_id">再表示用フィールドオブジェクトID</param>
	public void CallArmsReVisible(Geo.Common.FieldObjectId _field_object_id)
	{
		// Invalid ids and ids missing from the other-player dictionary are ignored, so calling
		// this with the own player's id has no effect.
		if(_field_object_id == Geo.Common.FieldObjectId.InvalidFieldObjectId)
		{
			return;
		}
		if(!dic_field_other_players.ContainsKey(_field_object_id))
		{
			return;
		}

		var field_player_data = dic_field_other_players[_field_object_id];

		// This forces the renderer and name plate on, whatever their current state.
		// CallCharacterModelReVisible instead reapplies the current renderer state.
		if (field_player_data.playerController.isCanVisible)
		{// si:表示フルフラグon
			var controller = field_player_data.playerController;

			controller.SetVisible(true);
			controller.SetUINameActive(true);

			// 影のvisibleだけ切り替える
			controller.SetVisibleShadow(SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.isVisibleShadow);
		}
	}

	/// <summary>
	/// 他プレイヤー用
	/// 見た目情報が展開された後に可視フラグを再送する
	/// </summary>
	/// <param name="_field_object_id">再表示用フィールドオブジェクトID</param>
	public void CallCharacterModelReVisible(Geo.Common.FieldObjectId _field_object_id)
	{
		if (_field_object_id == Geo.Common.FieldObjectId.InvalidFieldObjectId)
		{
			return;
		}
		if (!dic_field_other_players.ContainsKey(_field_object_id))
		{
			return;
		}

		var field_player_data = dic_field_other_players[_field_object_id];

		if (field_player_data.playerController.isCanVisible)
		{// si:表示フルフラグon
			var controller = field_player_data.playerController;

			// The renderer's current visibility is applied again to the newly built model parts,
			// so a player hidden by the budget stays hidden after its looks load.
			controller.SetVisible(field_player_data.playerController.isVisibleRenderer);
			controller.SetUINameActive(field_player_data.playerController.isVisibleRenderer);
			controller.SetVisibleShadow(SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.isVisibleShadow);
		}
	}

	/// <summary>
	/// Otherのプレイヤーの表示計算を更新する、タイマーを無視して
	/// ただし、検査用で使うことになるので表示計算場の次フレームであるかは外部でチェックする前提
	/// </summary>
	public void ResetOtherPlayerVisible()
	{
		// Setting the timer to RecastTime makes the next Update's addition exceed the threshold,
		// so the pass runs on the next frame.
		this.current_time = RecastTime;
	}

	/// <summary>
	/// 他人の全パラメータを破棄する
	/// </summary>
	public void ResetOtherPlayers()
	{
		// Destroys every other player's GameObject and empties the dictionary. See
		// reset_other_players.
		this.reset_other_players();
	}

	/// <summary>
	/// リンクエイドを受けられるプレイヤーのフィールドオブジェクトIDを返す
	/// </summary>
	/// <param name="_check_object_id">救助者ID</param>
	/// <param name="_pos">救助者の位置</param>
	/// <param name="_out_pos">被救助者の位置</param>
	/// <returns>被救助者のフィールドオブジェクトID</returns>
	public Geo.Common.FieldObjectId FindLinkAidPlayerFromPos(Geo.Common.FieldObjectId _check_object_id, Vector3 _pos, out Vector3 _out_pos)
	{
		// Candidates farther than 300 units are never chosen. min_dist shrinks as closer
		// candidates are found.
		float min_dist = 300.0f;
		Geo.Common.FieldObjectId result_id = Geo.Common.FieldObjectId.InvalidFieldObjectId;

		// When nothing qualifies, the result is InvalidFieldObjectId and _out_pos stays at
		// Vector3.zero.
		_out_pos = Vector3.zero;

		// 自プレイヤー
		var own_player_data = this.fieldOwnPlayerData;
		// The own player qualifies only when dead according to its controller and able to receive
		// a link aid from _check_object_id. Its block direction is not checked.
		if (own_player_data != null &&
			null != own_player_data.playerController &&
			own_player_data.playerController.IsDead &&
			own_player_data.playerController.CanRecvLinkAidLimit(_check_object_id, false))
		{
			var dist = Vector3.Distance(_pos, own_player_data.playerController.Position);

			// The own player needs a strictly smaller distance, so one exactly 300 units away is
			// not picked.
			if (min_dist > dist)
			{
				min_dist = dist;
				result_id = own_player_data.fieldObjectId;
				_out_pos = own_player_data.playerController.Position;
			}
		}

		// その他
		var elem = this.dic_field_other_players.GetEnumerator();
		while (elem.MoveNext())
		{
			Geo.Common.FieldObjectId key = elem.Current.Key;
			// Other players are judged dead by their FieldPlayerData flag, while the own player is
			// judged by its controller's IsDead.
			FieldPlayerData member_data = this.dic_field_other_players[key];
			var controller = member_data.playerController;

			if (!member_data.isDead)
			{// 死亡していないなら救助対象でない
				continue;
			}
			if (!controller.CanRecvLinkAidLimit(_check_object_id, false))
			{// リンクエイドやリンクバーストが呼べない状態なら除外
				continue;
			}

			var dist = Vector3.Distance(_pos, controller.Position);

			// Only a strictly larger distance skips a candidate, so an other player at the same
			// distance as the current best replaces it. With the own player at 50 and another
			// player at 50, the other player wins.
			if (min_dist < dist)
			{// 審査基準を満たしていない
				continue;
			}

			min_dist = dist;
			result_id = member_data.fieldObjectId;
			_out_pos = controller.Position;
		}

		return result_id;
	}

	/// <summary>
	/// リンクエイドを受けられる圏内にいるか判定
	/// </summary>
	/// <param name="_check_object_id">救助者ID</param>
	/// <param name="_pos">救助者の位置</param>
	/// <param name="_dist_threshold">距離の閾値</param>
	/// <param name="_check_block">ブロック方向も加味するか</param>
	/// <returns>範囲内に被救助者がいるか</returns>
	public bool CheckLinkAidArea(Geo.Common.FieldObjectId _check_object_id, Vector3 _pos, float _dist_threshold, bool _check_block)
	{
		// Only other players are checked, and the method returns true at the first dead,
		// aid-receivable player within range. Unlike FindLinkAidPlayerFromPos, the block direction
		// is checked when _check_block is set.
		var elem = this.dic_field_other_players.GetEnumerator();

		while(elem.MoveNext())
		{
			if (elem.Current.Value == null)
			{
				continue;
			}
			if (!elem.Current.Value.isDead)
			{
				// 死んでいないとダメ
				continue;
			}
			if (null == elem.Current.Value.playerController)
			{
				continue;
			}
			if (!elem.Current.Value.playerController.CanRecvLinkAidLimit(_check_object_id, _check_block))
			{
				continue;
			}

			float dist = Vector3.Distance(_pos, elem.Current.Value.playerController.Position);

			// The threshold is exclusive: with a threshold of 5, a player exactly 5 units away is
			// not in the area.
			if (dist < _dist_threshold)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 死んでいないか確認
	/// </summary>
	/// <param name="_check_object_id">キャラクタID</param>
	/// <returns>生存</returns>
	public bool IsAlive(Geo.Common.FieldObjectId _check_object_id)
	{
		// Ids missing from the other-player dictionary, including the own player's, count as not
		// alive.
		if(!this.dic_field_other_players.ContainsKey(_check_object_id))
		{
			return false;
		}

		if(this.dic_field_other_players[_check_object_id].isDead)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// プレイヤー操作用のデータを作成する
	/// </summary>
	/// <param name="_chara_param">パラメータ</param>
	/// <param name="_player_controller">プレイヤーコントローラー</param>
	/// <param name="_equip_collection">装備コレクション</param>
	/// <returns>結果</returns>
	public bool AttachOwnPlayer(CharaParam _chara_param, PlayerController _player_controller, IEquipItemCollection _equip_collection)
	{
		// Null parameters, a controller whose id is already attached, and an id that does not
		// belong to the controlled player all return false without changing state.
		if (_chara_param == null)
		{// データNULLチェック
			return false;
		}
		if (null == _player_controller)
		{// プレイヤーコントローラーNULLチェック
			return false;
		}

		var field_object_id = _player_controller.FieldObjectId;
		// Attaching the same id twice is rejected, so the own player data is not rebuilt for a
		// controller already in use.
		if(this.current_own_object_id == field_object_id)
		{// すでに設定されているフィールドオブジェクトIDを取得
			return false;
		}

		// フィールドオブジェクトIDが自プレイヤーのものであるか
		if (!this.is_own_player(field_object_id))
		{// 自プレイヤーのものでない
			return false;
		}

		// 一旦初期化
		this.ResetOwnPlayer();

		// 生成
		this.fieldOwnPlayerData = FieldPlayerData.CreateOwnPlayerData(_chara_param, _player_controller, _equip_collection);
		
		// The stored city-arms flag is applied so a value set before attachment still reaches the
		// new controller.
		_player_controller.SetArmsVisibleInCity(IsShowArmsInCity);

		// The id is stored last. It is what later calls compare against to reject a duplicate
		// attach.
		this.current_own_object_id = field_object_id;

		return true;
	}

	/// <summary>
	/// プレイヤー操作用のデータをリセットする
	/// </summary>
	public void ResetOwnPlayer()
	{
		// Clearing the id as well lets AttachOwnPlayer accept the same controller id again
		// afterward.
		this.fieldOwnPlayerData = null;

		this.current_own_object_id = Geo.Common.FieldObjectId.InvalidFieldObjectId;
	}

	/// <summary>
	/// プレイヤーコントローラーの取得
	/// </summary>
	public PlayerController PlayerControllerFromFieldObjectId(Geo.Common.FieldObjectId _objectId)
	{
		// Works for both the own player and other players through find_field_player_data, and
		// returns null for unknown ids.
		var field_player_data = this.find_field_player_data(_objectId);

		if (field_player_data == null)
		{
			return null;
		}

		return field_player_data.playerController;
	}

	/// <summary>
	/// キャラクタIDとプレイヤーコントローラーを削除・破棄する
	/// </summary>
	/// <param name="_objectId">削除対象のフィールドオブジェクトID</param>
	/// <returns>削除対象が存在したか</returns>
	private bool remove_and_destroy_playerid_and_controller(Geo.Common.FieldObjectId _objectId)
	{
		// Teardown order: remove the lock-on target, release the controller, schedule its
		// GameObject for destruction, then forget the data. Unity's Destroy takes effect at the
		// end of the frame, not immediately.
		var field_player_data = this.find_field_player_data(_objectId);

		if (field_player_data == null)
		{
			return false;
		}

		LockonTargetManager.RemoveTarget(field_player_data.fieldObjectId);


		field_player_data.playerController.Release();

		Destroy(field_player_data.playerController.gameObject);

		// The own player is never in the dictionary, so its data is cleared through ResetOwnPlayer
		// instead of a dictionary removal.
		if (is_own_player(_objectId))
		{
			this.ResetOwnPlayer();
		}
		else
		{
			this.dic_field_other_players.Remove(_objectId);
		}

		return true;
	}

	/// <summary>
	/// プレイヤーコントローラーからプレイヤー名を探し出す
	/// </summary>
	/// <param name="_player_controller">プレイヤーコントローラー</param>
	/// <returns>プレイヤー名</returns>
	private string name_from_player_controller(PlayerController _player_controller)
	{
		// Returns an empty string for a null controller or an id with no data. A stored empty name
		// is returned as it is.
		if (null == _player_controller)
		{
			return string.Empty;
		}

		var field_player_data = find_field_player_data(_player_controller.FieldObjectId);

		if (field_player_data == null)
		{
			return string.Empty;
		}

		return field_player_data.playerName;
	}

	#region other_player

	/// <summary>
	/// 他プレイヤー生成
	/// </summary>
	/// <param name="_player_controller"></param>
	private void on_create_other_player(PlayerController _player_controller)
	{
		if (null == _player_controller)
		{
			return;
		}

		// The data must already be in the dictionary, which is why callers run
		// add_field_player_data first. Without it, the controller is left unwired.
		var field_player_data = find_field_other_player_data(_player_controller.FieldObjectId);

		if (field_player_data == null)
		{
			return;
		}

		// The movement and hit units are fetched before the controller is attached to the data;
		// both are used below without null checks.
		var move = _player_controller.GetOperationUnit<IOthersPlayerBase>(OperationUnitType.UniqueOperation);
		var hit = _player_controller.GetOperationUnit<IPlayerHitCollisionController>(OperationUnitType.PlayerHitCollisionController);
		field_player_data.AttachPlayerController(_player_controller);

		// 位置関連の初期設定
		var pos = field_player_data.position;
		// The position and rotation come from the entrant data, so the controller starts where the
		// packet placed the player.
		move.InitPositionAndRotation(pos, field_player_data.rotation);

		// 武器形態セット
		_player_controller.ChangeArmsType(field_player_data.armsMode);

		// 当たり判定をマネージャーに接続
		hit.AttachToManager();

		// 相手の装備情報を追加登録
		GameManager.Instance.receivedPlayersParamData.AddEquipData(_player_controller.PlayerId, field_player_data.equipCollection.GetEquipData());

		// アビスドライブ追加登録
		ReceivedPlayersParameter.EquipedAbyssDriveData abyss_data
			= new ReceivedPlayersParameter.EquipedAbyssDriveData(
				field_player_data.abyssFactorId, field_player_data.abyssFactorLevel);
		// Equipment and abyss drive data are registered under the controller's PlayerId in the
		// shared received-parameter store. OnReceiveFieldExitEvent removes them again.
		GameManager.Instance.receivedPlayersParamData.AddEquipedAbyssDriveData(_player_controller.PlayerId, abyss_data);

		if (_player_controller.isOtherPlayerOrApc)
		{
			int voice_type = 0;

			// APCs take their voice type from the setting master; players take it from their looks
			// parameters.
			if (field_player_data.apcSettingMaster != null)
			{
				voice_type = field_player_data.apcSettingMaster.voiceTypeId;
			}
			else
			{
				voice_type = (int)field_player_data.looksParam.VoiceType;
			}

			// 固有ボイスを要求
			{
				var voice = _player_controller.GetOperationUnit<IPlayerVoiceController>(OperationUnitType.VoiceController);
				voice.SetVoiceType(voice_type);
				voice.LoadSystemVoice(true);
			}
		}

		// A player who is already dead on entry starts in the dead state, with the link aid time
		// still remaining from the entrant packet.
		if (field_player_data.isDead)
		{
			move.EnableDeadStart(field_player_data.LinkAidRemainSecAtFieldEntrant);
		}
	}

	/// <summary>
	/// フィールド上の他プレイヤー格納変数に入れる
	/// </summary>
	/// <param name="_field_player_param">登録する他プレイヤーのフィールド情報</param>
	private void add_field_player_data(FieldPlayerData _field_player_data)
	{
		// Null data is ignored.
		if(_field_player_data == null)
		{
			// nullは受け取ってはいけない
			return;
		}

		// A duplicate id does not replace the existing entry, so the first data stays. The minimap
		// is still told about the new data object below.
		if(!this.dic_field_other_players.ContainsKey(_field_player_data.fieldObjectId))
		{// 他プレイヤー情報の中にこのフィールドオブジェクトが無い

			this.dic_field_other_players.Add(_field_player_data.fieldObjectId, _field_player_data);
		}

		// ミニマップにプレイヤー情報追加
		SingletonMonoBehaviour<UIBtlMinimap>.Instance.AddPlayerInfo(_field_player_data);
	}
	#endregion other_player


	/// <summary>
	/// 他プレイヤーの全てのParamを削除うんぬん
	/// </summary>
	private void reset_other_players()
	{
		// Only the GameObjects are destroyed and the dictionary emptied. Minimap entries and
		// received parameters are not touched here, unlike OnReceiveFieldExitEvent.
		var elem = this.dic_field_other_players.GetEnumerator();

		while (elem.MoveNext())
		{
			// gameObjectを削除すれば他プレイヤーの処理が走っているコンポーネントがリセットされる
			Destroy(elem.Current.Value.playerController.gameObject);
		}

		this.dic_field_other_players.Clear();
	}

	/// <summary>
	/// プレイヤー用の名前板情報をつくる
	/// </summary>
	/// <param name="_transform">プレイヤー情報のゲーム空間のトランスフォーム</param>
	/// <param name="_player_controller">プレイヤーのコントローラー</param>
	public void CreateOtherPlayerName(Transform _transform, PlayerController _player_controller)
	{
		// Sets the name board text from the stored name and level, using "- no name -" when the
		// name is null or empty.
		if(null == _player_controller)
		{
			return;
		}

		var field_player_data = this.find_field_player_data(_player_controller.FieldObjectId);

		if (field_player_data == null)
		{
			return;
		}

		var player_name = field_player_data.playerName;

		if (string.IsNullOrEmpty(player_name))
		{
			player_name = "- no name -";
		}

		_player_controller.SetNameBoardText(player_name, field_player_data.playerLevel);
	}

	/// <summary>
	/// 他プレイヤー名を返す
	/// </summary>
	/// <param name="_field_object_id">取得するプレイヤーのフィールドオブジェクトId</param>
	/// <returns>名前</returns>
	public string OtherPlayerName(Geo.Common.FieldObjectId _field_object_id)
	{
		// There are three outcomes: an unknown id gives ERROR_OTHER_NAME, an id that is not a
		// player id gives null, and a player gives its stored name, which may be empty.
		var controller = this.PlayerControllerFromFieldObjectId(_field_object_id);
		if(null == controller)
		{
			return ERROR_OTHER_NAME;
		}

		if(!controller.FieldObjectId.isPlayerId)
		{// プレイヤーじゃないと信じられない
			return null;
		}

		return this.name_from_player_controller(controller);
	}

	/// <summary>自分の操作しているプレイヤーか</summary>
	/// <param name="_field_object_id">キャラクタID</param>
	/// <returns>自分の操作キャラか</returns>
	private bool is_own_player(Geo.Common.FieldObjectId _field_object_id)
	{
		// While no GameManager exists, no id counts as the own player, so lookups fall through to
		// the other-player dictionary.
		if(!GameManager.IsEntity)
		{// ゲームマネージャーがないと自プレイヤーとして認識しない
			return false;
		}

		return GameManager.IsControlPlayerId(_field_object_id.toPlayerId);
	}

	/// <summary>
	/// 他プレイヤーか
	/// </summary>
	/// <param name="_field_object_id">フィールドオブジェクトId</param>
	/// <returns>他プレイヤーか</returns>
	private bool is_other_player(Geo.Common.FieldObjectId _field_object_id)
	{
		// 自分でない　かつ　プレイヤーのパラメータが登録されてる
		return this.dic_field_other_players.ContainsKey(_field_object_id);
	}


	#region アバターカラー

	/// <summary>
	/// アバターのカラーを取得する
	/// </summary>
	/// <param name="_field_object_id">プレイヤーのフィールドオブジェクトId</param>
	/// <returns>アバターカラー</returns>
	public AvatarColorSettings GetAvatarColors(Geo.Common.FieldObjectId _field_object_id)
	{
		// Returns null for unknown ids; otherwise it returns the color settings held by that
		// player's data.
		var field_player_data = find_field_player_data(_field_object_id);

		if (field_player_data == null)
		{
			return null;
		}

		return field_player_data.GetAllColorSettings();
	}

	#endregion アバターカラー

	#region パラメータに関するメソッド


	/// <summary>
	/// プレイヤー情報を取得する
	/// </summary>
	/// <param name="_field_object_id">取得するフィールドオブジェクトId</param>
	/// <returns>プレイヤー情報(無かったらnullを返す)</returns>
	private FieldPlayerData find_field_player_data(Geo.Common.FieldObjectId _field_object_id)
	{
		// The own player is checked first, so its id never reaches the dictionary lookup.
		if (is_own_player(_field_object_id))
		{
			return this.fieldOwnPlayerData;
		}

		return this.find_field_other_player_data(_field_object_id);
	}

	/// <summary>
	/// 他プレイヤー情報を取得する
	/// </summary>
	/// <param name="_field_object_id">取得するフィールドオブジェクトId</param>
	/// <returns>プレイヤー情報(無かったらnullを返す)</returns>
	private FieldPlayerData find_field_other_player_data(Geo.Common.FieldObjectId _field_object_id)
	{
		if (this.dic_field_other_players.ContainsKey(_field_object_id))
		{
			return this.dic_field_other_players[_field_object_id];
		}

		return null;
	}
	#endregion パラメータに関するメソッド


	#region ボイスデータのロードのトリガー

	/// <summary>
	/// ボイスのリソースを要求
	/// 再生の順番とかを間違えたときは複数回呼び出してもロードをスキップするようにする
	/// </summary>
	/// <param name="_field_object_id">対象のフィールドオブジェクトId</param>
	/// <param name="_use_random_voice_id">使用する的な</param>
	public void LoadVoiceResource(Geo.Common.FieldObjectId _field_object_id, int[] _use_random_voice_id)
	{
		// A null id array, an unknown player, or data with no controller cause no load request.
		// Repeated calls go through the voice controller's RequestLoad each time.
		if (_use_random_voice_id == null)
		{
			return;
		}

		var field_player_data = this.find_field_player_data(_field_object_id);

		// プレイヤーが存在する事を確認
		if (field_player_data == null)
		{
			return;
		}

		if (null != field_player_data.playerController)
		{
			var voice_controller = field_player_data.playerController.GetOperationUnit<IPlayerVoiceController>(OperationUnitType.VoiceController);
			voice_controller.RequestLoad(_use_random_voice_id, true);
		}
	}
	#endregion ボイスデータトリガー

	#region Attack Target関係

	/// <summary>
	/// 表に向く先のTransformを返す
	/// </summary>
	/// <param name="_field_object_id">プレイヤーのフィールドオブジェクトId</param>
	/// <returns>表向を返す</returns>
	public Transform FindPlayerTarget(Geo.Common.FieldObjectId _field_object_id)
	{
		// Returns the controller's targetBone transform, or null when the player is unknown or has
		// no controller.
		var field_player_data = this.find_field_player_data(_field_object_id);

		if (field_player_data == null || null == field_player_data.playerController)
		{
			return null;
		}

		return field_player_data.playerController.targetBone;
	}

#endregion Attack Target関係

	#region Packet関係

	/// <summary>
	/// フィールドEntrantレスポンス
	/// </summary>
	/// <param name="_field_entrant_response">Entrantレスポンス</param>
	public void OnReceivedFieldEntrantResponse(Geo.Common.Packet.FieldEntrantRes _field_entrant_response)
	{
		// Order matters. The own data is updated first, then APCs spawned by the own player are
		// removed, then the other players are reconciled against the response. This line fails if
		// no own player is attached.
		this.fieldOwnPlayerData.OnReceivedFieldEntrantResponse(_field_entrant_response);

		if (this.list_apc_field_object_ids != null)
		{
			for (var i = 0; i < this.list_apc_field_object_ids.Count; ++i)
			{
				// Removing through the exit event also clears the APCs' minimap entries and
				// received parameters.
				this.OnReceiveFieldExitEvent(this.list_apc_field_object_ids[i]);
			}

			this.list_apc_field_object_ids.Clear();
		}

		// When the response holds no entrant list, the existing other players are left as they
		// are.
		List<Geo.Common.Packet.FieldEntrantOtherEvent> entrant_event = _field_entrant_response.GetOtherPlayerEntrantParameters();

		if (entrant_event != null)
		{
			// プレイヤー生成処理
			this.create_entrant_other_players(entrant_event);
		}
	}

	/// <summary>
	/// 他プレイヤー生成処理
	/// </summary>
	/// <param name="_entrant_parameters">プレイヤーパラメータ</param>
	private void create_entrant_other_players(IList<Geo.Common.Packet.FieldEntrantOtherEvent> _entrant_parameters)
	{
		// Reconciliation runs before creation, so players absent from the new list are removed
		// first.
		if (_entrant_parameters == null)
		{
			return;
		}

		this.matching_entrant_players(_entrant_parameters);
		// An empty list still runs matching first, which removes every registered other player,
		// APCs included, before returning.
		if (_entrant_parameters.Count <= 0)
		{
			return;
		}

		// プレイヤー生成処理
		for (int i = 0; i < _entrant_parameters.Count; ++i)
		{
			this.OnReceivedFieldEntrantOtherEvent(_entrant_parameters[i]);
		}
	}

	/// <summary>
	/// リストに既に居るプレイヤーを省く処理
	/// </summary>
	/// <param name="_entrant_parameters">プレイヤーパラメータ</param>
	private void matching_entrant_players(IList<Geo.Common.Packet.FieldEntrantOtherEvent> _entrant_parameters)
	{
		// Any dictionary entry, APC or player, whose id is absent from the entrant list is
		// removed. Ids that are still present stay, and their events update them in place later.
		List<Geo.Common.FieldObjectId> delete_list = new List<Geo.Common.FieldObjectId>();

		List<Geo.Common.FieldObjectId> object_id_list = new List<Geo.Common.FieldObjectId>();

		// 引数で送られて来たプレイヤー情報をリストに入れていく
		foreach(Geo.Common.Packet.FieldEntrantOtherEvent entrant_event in _entrant_parameters)
		{
			// Duplicate ids in the packet are kept in this list, and Remove below takes out only
			// one copy per match.
			object_id_list.Add(entrant_event.ObjectId);
		}
		var key_collection = this.dic_field_other_players.Keys;

		foreach(Geo.Common.FieldObjectId obj_id in key_collection)
		{
			if(!object_id_list.Contains(obj_id))
			{
				// 存在しないIDは削除リストに入れる
				delete_list.Add(obj_id);
			}
			else
			{
				// 既存のIDが存在
				object_id_list.Remove(obj_id);
			}
		}

		// 削除予定のIDをフィールドから消します
		foreach (Geo.Common.FieldObjectId _id in delete_list)
		{
			// Removal happens after the key loop because removing dictionary entries while
			// enumerating Keys would invalidate the enumerator.
			this.OnReceiveFieldExitEvent(_id);
		}
	}

	/// <summary>
	/// フィールド入場者のイベント
	/// </summary>
	/// <param name="_entrant_event">入場者パケット</param>
	public void OnReceivedFieldEntrantOtherEvent(Geo.Common.Packet.FieldEntrantOtherEvent _entrant_event)
	{
		if (_entrant_event == null)
		{
			return;
		}

		var object_id = _entrant_event.ObjectId;

		int player_id = _entrant_event.PlayerId;

        // Non-player ids and the own player are ignored; APCs arrive through OnReceivedApcPopEvent
        // instead.
        if (!object_id.isPlayerId || is_own_player(object_id))
        {
            return;
        }
        
        // A known player is updated in place, so a repeated entrant event never creates a second
        // controller.
        if(is_other_player(object_id))
        {// 既に登録済みのフィールドオブジェクトであるか
            var exist_player_data = find_field_other_player_data(object_id);
            exist_player_data.OnReceiveFieldEntrantEventExist(_entrant_event);
            return;
        }
        
		var looks = _entrant_event.Looks;
		
		// Events without looks or with an invalid position are dropped before any data or
		// controller is created.
		if (looks == null)
		{
			return;
		}

		if(!_entrant_event.IsValidPosition)
		{
			return;
		}

		// 他プレイヤー情報作成
		FieldPlayerData field_player_data = FieldPlayerData.CreateOtherPlayerData(_entrant_event);

		// フィールド上の他プレイヤー情報として格納
		this.add_field_player_data(field_player_data);

		// ゲームインスタンスの子供になる
		Transform game_manager_transform = GameManager.Instance.transform;

		// プレイヤーコントローラ作成
		PlayerController controller = PlayerControllerUtilities.CreatePlayerController(game_manager_transform);

		// The blade type comes from the item in the first equipment slot, looked up in the item
		// master and converted from its arms-form category.
		var item_data_array = field_player_data.equipCollection.GetEquipData();

		int blade_id = item_data_array[0].itemMasterId;
		var item_data = ItemMasterDataManager.Instance.Find(blade_id);
		var blade_type = PlayerControllerUtilities.ArmsFormToBladeType(item_data.ArmsFormCategory);

		//生成初回
		const PlayerController.PlayerType player_type = PlayerController.PlayerType.Others;
		// Other players are created with type Others and no owner, using the sex from their looks.
		controller.InitAtJustCreated(player_type, player_id, _entrant_event.ObjectId, blade_type, looks.SexType, Geo.Common.FieldObjectId.InvalidFieldObjectId);

		// Player id 42, for example, gives a GameObject named "OtherPC(42)".
		controller.gameObject.name = OTHER_PLAYER_PREFIX + player_id + ")";

		// 他プレイヤー生成
		on_create_other_player(controller);

		// The current city-arms flag is applied so a player who arrives later matches the others.
		controller.SetArmsVisibleInCity(IsShowArmsInCity);

		// buff
		if (_entrant_event.Buffs != null)
		{
			// Buffs from the entrant event are applied only after the controller is fully set up.
			var buff = _entrant_event.Buffs.ToArray();
			if (buff != null)
			{
				var controller_buff = controller.GetOperationUnit<IPlayerBuffController>(OperationUnitType.BuffController);
				controller_buff.RefleshBuff(buff);
			}
		}
	}

	/// <summary>
	/// フィールド退場者のイベント
	/// </summary>
	/// <param name="_field_object_id">フィールドオブジェクトID</param>
	/// <returns>処理結果</returns>
	public bool OnReceiveFieldExitEvent(Geo.Common.FieldObjectId _field_object_id)
	{
		// The own player cannot leave through this path; the call returns false and nothing is
		// cleaned up.
		if (is_own_player(_field_object_id))
		{
			return false;
		}

		int player_id = _field_object_id.toPlayerId;

		// ミニマップからプレイヤー削除
		SingletonMonoBehaviour<UIBtlMinimap>.Instance.RemovePlayerIcon(_field_object_id);
		SingletonMonoBehaviour<UIBtlMinimap>.Instance.RemovePlayerInfo(_field_object_id);

		GameManager.Instance.receivedPlayersParamData.RemoveData(player_id);
		
		bool result = this.remove_and_destroy_playerid_and_controller(_field_object_id);

		return result;
	}
	

	/// <summary>
	/// ダメージイベント
	/// </summary>
	/// <param name="_packet">パケット</param>
	public void OnReceiveDamageEvent(Geo.Common.Packet.DamageToPlayerEvent _packet)
	{
		// 受け取ることになるパラメータ
		var object_id = _packet.TargetObjectId;
		// ダメージの強さ
		var sttager = _packet.Sttager;
		// ガードの受け方
		var guard = _packet.Guard;
		// 受けたダメージ
		var damage = _packet.Damage;
		// ダメージの種類
		var damage_type = _packet.DamageType;

		// The target can be the own player or another player. Unknown targets are ignored.
		var field_player_data = this.find_field_player_data(object_id);

		if (field_player_data == null)
		{
			return;
		}
		
		// 地面にあることにします
		var pos = field_player_data.position;

		// The packet position, read as x, y, z from indices 0 to 2, replaces the stored position
		// when present. Otherwise the stored position is used.
		if (_packet.Postion != null)
		{
			pos = new Vector3(_packet.Postion[0], _packet.Postion[1], _packet.Postion[2]);
		}
		float aim_direction = _packet.RotationY;

		field_player_data.OnReceiveDamageEvent(
										sttager,
										guard,
										damage,
										damage_type,
										pos,
										aim_direction);
	}

	/// <summary>
	/// Buffイベント
	/// </summary>
	/// <param name="_buff_event">パケット</param>
	public void OnReceiveBuffEvent(Geo.Common.Packet.BuffEvent _buff_event)
	{
		// Buff values are taken out of the packet as an array before the lookup; unknown ids are
		// ignored.
		var object_id = _buff_event.FieldObjectId;
		var buff_param = _buff_event.ToArray();

		var field_player_data = this.find_field_player_data(object_id);

		if (field_player_data == null)
		{
			return;
		}

		field_player_data.OnReceiveBuffEvent(buff_param);
	}


	/// <summary>
	/// Link死亡通知
	/// </summary>
	/// <param name="_field_object_id">全体Id</param>
	public void OnReceiveDeadEvent(Geo.Common.FieldObjectId _field_object_id)
	{
		// Forwards a death notice to the matching player data; unknown ids are ignored.
		var field_player_data = this.find_field_player_data(_field_object_id);
		if (field_player_data == null)
		{
			return;
		}

		field_player_data.OnReceiveDeadEvent();
	}


	/// <summary>
	/// リンク復帰情報
	/// </summary>
	/// <param name="_recovery_event">リンク復帰パケット</param>
	public void OnReceiveRecoveryEvent(Geo.Common.Packet.RecoveryEvent _recovery_event)
	{
		// 発信者を探す
		var fiels_object_id = _recovery_event.UserObjectId;
		// The recovery type and HP amount are passed on together with the effect position and
		// rotation from the packet.
		var recovery_type = _recovery_event.RecoveryType;
		var recovery_hp = _recovery_event.RecoveryHp;

		var owner_field_player_data = this.find_field_player_data(fiels_object_id);
		if (owner_field_player_data == null)
		{
			return;
		}

		// 表示するエフェクトの位置を渡す
		var pos = new Vector3(_recovery_event.PositionX, _recovery_event.PositionY, _recovery_event.PositionZ);
		
		owner_field_player_data.OnReceivedRecoveryEvent(recovery_type, recovery_hp, pos, _recovery_event.RotateYDegree);
	}

	
	/// <summary>
	/// リンクエイドイベント
	/// </summary>
	/// <param name="_link_aid_event">リンクエイドパケット</param>
	public void OnLinkAidEvent(Geo.Common.Packet.LinkAidEvent _link_aid_event)
	{
		// 発信者を探す
		var run_field_object_id = _link_aid_event.ExecutorObjectId;

		// 受信者を探す
		var link_field_object_id = _link_aid_event.TargetObjectId;
		// The aid target must exist and have a controller, because its current position places the
		// link aid effect.
		var link_player_data = this.find_field_player_data(link_field_object_id);
		if (link_player_data == null)
		{
			return;
		}

		var player_controller = link_player_data.playerController;
		if (null == player_controller)
		{
			return;
		}

		// リンクエイドエフェクトの追加
		float autoRecoverTimeSec = _link_aid_event.MaxHpRecoverySec;
		// The effect is played through the executor's data, which receives the target id, the
		// target position and the recovery time.
		var owner_field_player_data = this.find_field_player_data(run_field_object_id);
		if (owner_field_player_data == null)
		{
			return;
		}
		owner_field_player_data.OnLinkAidEvent(link_field_object_id, player_controller.Position, autoRecoverTimeSec);
	}


	/// <summary>
	/// リンクエイドブロックイベント
	/// </summary>
	/// <param name="_link_aid_block_event">パケット</param>
	public void OnLinkAidBlockEvent(Geo.Common.Packet.LinkAidBlockEvent _link_aid_block_event)
	{
		// Passes the block type to the matching player; unknown ids are ignored.
		var field_player_data = this.find_field_player_data(_link_aid_block_event.FieldObjectId);
		if (field_player_data == null)
		{
			return;
		}

		field_player_data.OnLinkAidBlockEvent(_link_aid_block_event.BlockType);
	}

	/// <summary>
	/// ドロップエフェクトに関するイベント
	/// WeaponMaterialのみプレイヤーが使用しているものがいるとわかるように、
	/// プレイヤー上にエフェクトを表示する。
	/// </summary>
	/// <param name="_drop_list_event">提出情報を内包したDropListEvent</param>
	public void OnReceiveDropListEvent(Geo.Common.Packet.DropListEvent _drop_list_event)
	{
		// The packet carries a player id, which is converted to a field object id for the lookup.
		var user_id = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(_drop_list_event.PlayerId);
		var add_material_parameters = _drop_list_event.RewardMaterialIds;
		var field_player_data = this.find_field_player_data(user_id);
		if (field_player_data == null)
		{
			return;
		}
		if (add_material_parameters == null || add_material_parameters.Length == 0)
		{
			return;
		}
		// Drop effects are shown only for the own player, and only when at least one material id
		// is present.
		if (!field_player_data.isOwnPlayer)
		{
			return;
		}

		field_player_data.OnReceiveDropListEvent(add_material_parameters);
	}


	/// <summary>
	/// 移動イベント
	/// </summary>
	/// <param name="_objectId">キャラクタID</param>
	/// <param name="_position">位置</param>
	/// <param name="_rotationYDeg">角度</param>
	/// <param name="_muzzleDirection">銃口方向角度</param>
	/// <param name="_cameraRotation">カメラY軸の角度</param>
	public void OnReceiveMoveEvent(Geo.Common.FieldObjectId _objectId, Vector3 _position, float _rotationYDeg, float _muzzleDirection, float _cameraRotation)
	{
		// Only other players are looked up, so move events for the own player are ignored.
		var field_player_data = this.find_field_other_player_data(_objectId);
		if (field_player_data == null)
		{
			field_player_data = this.find_field_other_player_data(_objectId);
			if (field_player_data == null)
			{// nullなら抜ける
				return;
			}
		}

		field_player_data.OnReceiveMoveEvent(_position, _rotationYDeg, _muzzleDirection, _cameraRotation);
	}

	/// <summary>
	/// 移動イベント
	/// </summary>
	/// <param name="_move_event">パケット</param>
	public void OnReceiveMoveEvent(Geo.Common.Packet.IPlayerMoveEvent _move_event)
	{
		// Position indices 0, 1 and 2 are read as x, y and z before the call is passed to the
		// overload that takes separate values.
		var position = new Vector3(_move_event.Position[0], _move_event.Position[1], _move_event.Position[2]);
		var rotationY = _move_event.RotationYDegree;

		var muzzle_direction = _move_event.MuzzleDirection;

		var camera_rotationY = _move_event.CameraRotationY;

		this.OnReceiveMoveEvent(_move_event.FieldObjectId, position, rotationY, muzzle_direction, camera_rotationY);
	}

	/// <summary>
	/// モーションイベント
	/// </summary>
	/// <param name="_motion_event">パケット</param>
	public void OnReceiveMotionEvent(Geo.Common.Packet.IPlayerMotionEvent _motion_event)
	{
		var field_object_id = _motion_event.OwnerFieldObjectId;
		var action_parameter = _motion_event.ActionParameter;
		var action_type = _motion_event.ActionType;
		var abyss_factor_id = _motion_event.AbyssFactorId;   // アビスファクター有効化
		var target_object_id = _motion_event.TargetFieldObjectId;
		var rotation_y = _motion_event.RotationY;
		var combo_count = _motion_event.ComboCount;

		var current_position = _motion_event.CurrentPosition;
		var current_euler_y = _motion_event.CurrentRotationAngleY;

		// Motion events apply to the own player as well as others; unknown ids are ignored.
		var field_player_data = this.find_field_player_data(field_object_id);

		if (field_player_data == null)
		{
			field_player_data = this.find_field_other_player_data(_motion_event.OwnerFieldObjectId);

			if (field_player_data == null)
			{// nullなら抜ける
				return;
			}
		}

		field_player_data.OnReceiveMotionEvent(
			action_type, 
			combo_count, 
			action_parameter,
			abyss_factor_id,
			target_object_id,
			rotation_y,
			current_position,
			current_euler_y);
	}

	/// <summary>
	/// アイテム使用イベント
	/// </summary>
	/// <param name="_use_item_event">使用アイテムイベント</param>
	public void OnReceiveUseItemEvent(Geo.Common.Packet.UseItemAnyoneEvent _use_item_event)
	{
		// Passes the used item's master id to the user's data; unknown users are ignored.
		var object_id = _use_item_event.UserObjectId;

		int item_master_id = _use_item_event.ItemMasterId;

		var field_player_data = this.find_field_player_data(object_id);

		if (field_player_data == null)
		{
			return;
		}

		// アイテム幟表示依頼
		field_player_data.OnReceiveUseItemEvent(item_master_id);
	}

	/// <summary>
	/// Builds the field object id from the packet's player id and passes the new level to that
	/// player's data.
	/// </summary>
	public void OnReceiveLevelupEvent(Geo.Common.Packet.LevelUpAnyoneEvent _level_up_event)
	{
		var field_object_id = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(_level_up_event.PlayerID);

		var level = _level_up_event.Level;

		var field_player_data = this.find_field_player_data(field_object_id);

		if (field_player_data == null)
		{
			return;
		}

		field_player_data.OnReceiveLevelupEvent(level);
	}

	/// <summary>
	/// Passes a successful eat event to the matching player data; unknown ids are ignored.
	/// </summary>
	public void OnReceiveEatSuccess(Geo.Common.Packet.EatSuccessEvent _eat_success_event)
	{
		var field_object_id = _eat_success_event.FieldObjectId;

		var field_player_data = this.find_field_player_data(field_object_id);

		if (field_player_data == null)
		{
			return;
		}

		field_player_data.OnReceiveEatSuccess();
	}

	/// <summary>
	/// 装備変更イベント
	/// </summary>
	/// <param name="_equip_change_event">装備変更イベント</param>
	public void OnReceiveEquipChangeEvent(Geo.Common.Packet.EquipChangeAnyoneEvent _equip_change_event)
	{
		// Equipment and abyss factor changes apply only to other players; the own player's id does
		// not match here.
		var field_object_id = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(_equip_change_event.OwnerPlayerId);
		var equip_data = _equip_change_event.GetEquipData();
		var abyss_factor_id = _equip_change_event.AbyssFactorId;
		var abyss_factor_level = _equip_change_event.AbyssFactorLevel;

		var field_player_data = this.find_field_other_player_data(field_object_id);

		if (field_player_data == null)
		{
			return;
		}

		field_player_data.OnReceiveEquipChangeEvent(equip_data, abyss_factor_id, abyss_factor_level);
	}

	/// <summary>
	/// Looks up only other players by the owner's player id and passes the new abyss factor id and
	/// level.
	/// </summary>
	public void OnReceiveChangeAbyssFactorEvent(Geo.Common.Packet.ChangeAbyssFactorAnyoneEvent _change_abyss_factor_event)
	{
		var field_object_id = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(_change_abyss_factor_event.OwnerPlayerId);
		var abyss_factor_id = _change_abyss_factor_event.AbyssFactorId;
		var level = _change_abyss_factor_event.Level;

		var field_player_data = this.find_field_other_player_data(field_object_id);

		if (field_player_data == null)
		{
			return;
		}

		field_player_data.OnReceiveChangeAbyssFactorEvent(abyss_factor_id, level);
	}


	/// <summary>
	/// ステルス状態変化通知
	/// </summary>
	/// <param name="_stealth_field_event">パケットのクラス</param>
	public void OnReceiveStealthFieldEvent(Geo.Common.Packet.StealthFieldEvent _stealth_field_event)
	{
		// Stealth changes apply to both the own player and others, keyed by player id.
		var field_object_id = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(_stealth_field_event.PlayerId);
		var is_active = _stealth_field_event.IsActive;

		var field_player_data = this.find_field_player_data(field_object_id);

		if (field_player_data == null)
		{
			return;
		}

		field_player_data.OnReceiveStealthFieldEvent(is_active);
	}

	/// <summary>
	/// アイテム採取結果
	/// </summary>
	/// <param name="_gather_item_res">採取結果</param>
	public void OnReceiveGatherItemResponse(Geo.Common.Packet.GatherItemRes _gather_item_res)
	{
		// Gather results apply only to the own player and are dropped when none is attached.
		if (null == fieldOwnPlayerData)
		{
			return;
		}

		Geo.Common.GameParameter.RequestResult result = _gather_item_res.Result;

		int gather_item_num = _gather_item_res.MAX_GATHER_ITEM;

		// MAX_GATHER_ITEM entries are always read into parallel id and count arrays, and the full
		// count is passed on, however many entries are actually filled.
		int[] array_item_id = new int[gather_item_num];
		ushort[] array_item_num = new ushort[gather_item_num];

		// 情報をまとめて一旦退避させる
		for (int i = 0; i < gather_item_num; i++)
		{
			_gather_item_res.GetGatherItem(i, out array_item_id[i], out array_item_num[i]);
		}

		fieldOwnPlayerData.OnReceiveGatherItemResponse(result, gather_item_num, array_item_id, array_item_num);
	}

	/// <summary>
	/// Applies a link burst to its target: a hit-pass shot only plays an effect, a positive
	/// lifetime starts a burst, and any other lifetime stops it.
	/// </summary>
	public void OnReceiveBurstBeginEvent(Geo.Common.Packet.BurstBeginEvent _burst_begin_event)
	{
		// バースト対象がいるかどうか
		var target_field_obj_id = _burst_begin_event.TargetFieldObjectId;
		var field_player_data = find_field_player_data(target_field_obj_id);

		if (field_player_data == null)
		{
			return;
		}

		// ヒットパスは別処理
		if (_burst_begin_event.HitPassShot)
		{
			// A hit-pass shot returns after its effect, skipping both the burst state change and
			// the toast.
			field_player_data.PlayHitPassShotEffect();

			return;
		}

		// オフか
		var burst_action = field_player_data.playerController.GetOperationUnit<IPlayerBurst>(OperationUnitType.PlayerBurst);
		if (_burst_begin_event.Lifetime > 0)
		{
			// A burst level missing from the BurstLevel enum raises an exception rather than being
			// ignored.
			if (!System.Enum.IsDefined(typeof(Geo.Common.GameParameter.BurstLevel), _burst_begin_event.BurstLevel))
			{
				// 存在していないレベル
				throw new System.Exception("Not defined burst level. level:" + _burst_begin_event.BurstLevel);
			}

			// レベル変換
			var level = (Geo.Common.GameParameter.BurstLevel)((byte)System.Enum.ToObject(typeof(Geo.Common.GameParameter.BurstLevel), _burst_begin_event.BurstLevel));

			// The lifetime is cast to int, so any fractional part is dropped.
			burst_action.StartBurst(level, (int)_burst_begin_event.Lifetime);
		}
		else
		{
			// 常時から通常に戻る場合
			burst_action.StopBurst();
		}
	
		// 自分が操作してるプレイヤーのみリンクバースト通常時のトースト表示
		if (field_player_data.playerId == SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId)
		{
			// The toast appears only when the target is the controlled player. A source player id
			// of 0 means no source; unknown sources and the own player produce no toast.
			if (_burst_begin_event.FromFieldObjectId.toPlayerId != 0)
			{
				var player_data = find_field_player_data(_burst_begin_event.FromFieldObjectId);
				// 自分じゃなければ
				if (player_data == null || player_data.isOwnPlayer)
				{
					return;
				}

				field_player_data.AddLinkBurstToastMessage(player_data.playerName, _burst_begin_event.BurstLevel);
			}
		}
	}
#endregion Packet関係

	#region Model_create

	/// <summary>
	/// 指定したプレイヤーのモデルを非同期的にロード・生成する
	/// </summary>
	/// <param name="_field_object_id">フィールドオブジェクトId</param>
	/// <remarks>APCは処理が異なる</remarks>
	public void RequestLoadPlayerModel(Geo.Common.FieldObjectId _field_object_id)
	{
		// 存在チェック
		if (!_field_object_id.isPlayerId)
		{// プレイヤーIdではない
			// Only player ids found in the other-player dictionary are loaded; APCs use
			// RequestLoadApcModel.
			return;
		}

		var field_player_data = find_field_other_player_data(_field_object_id);

		// プレイヤーが存在する事を確認
		if (field_player_data == null)
		{
			return;
		}

		// ロード中フラグが設定されているなら処理を行う必要が無い
		if (field_player_data.isModelStructuring)
		{
			// ロード中である為、処理しない
			return;
		}
		// The flag is set before the asynchronous creation starts, so repeated show requests
		// during the load are ignored. While it is set, hide_player hides instead of removing
		// models.
		field_player_data.SetModelStructuringFlag(true);

		AsyncOtherPlayerCreator.Create(field_player_data.looksParam, _field_object_id, this.on_finish_load_model);
	}

	/// <summary>
	/// 指定したプレイヤーモデルのロードが完了したイベント
	/// </summary>
	/// <param name="_player_controller">ロードが完了したプレイヤーコントローラー</param>
	private void on_finish_load_model(PlayerController _player_controller)
	{
		// Clears the loading flag when creation finishes. If the player left in the meantime,
		// there is no data left to update.
		if (null == _player_controller)
		{
			return;
		}
		var field_player_data = find_field_other_player_data(_player_controller.FieldObjectId);
		if (field_player_data != null)
		{
			field_player_data.SetModelStructuringFlag(false);
		}
	}

	#endregion Model_create


	#region APC関連
	/// <summary>
	/// Creates an APC as a FieldPlayerData plus controller. The own player must be attached,
	/// because its id is read to decide ownership.
	/// </summary>
	public void OnReceivedApcPopEvent(Geo.Common.Packet.IApcPopPacket _apc_event)
	{
		var field_object_id = _apc_event.FieldObjectId;

		// APCは管理として出したFieldObject_idを基に後で消す
		if (_apc_event.OwnerObjectId.Value == this.fieldOwnPlayerData.fieldObjectId.Value)
		{
			// APCs spawned by the own player are recorded so the next entrant response removes
			// them. The id is recorded even when the master lookup below fails.
			this.list_apc_field_object_ids.Add(field_object_id);
		}

		// マスタ確認
		ApcSettingDataMaster master = MasterDataManager.apcSettingDataManager.GetMaster(_apc_event.ApcMasterId);

		if (master == null)
		{
			return;
		}

		// 装備情報
		var equip_data = master.GetEquipData();
		// APC equipment is registered under the field object id value, unlike players, which use
		// their player id.
		GameManager.Instance.receivedPlayersParamData.AddEquipData(field_object_id.Value, equip_data);

		// フィールドプレイヤー作成
		var field_player_data = FieldPlayerData.CreateApcData(_apc_event, master);

		// プレイヤーとして登録
		this.add_field_player_data(field_player_data);

		var game_manager_transform = GameManager.Instance.transform;
		// プレイヤーコントローラ作成
		var controller = PlayerControllerUtilities.CreatePlayerController(game_manager_transform);

		var item_data = ItemMasterDataManager.Instance.Find(master.BladeId);

		// ブレードの種類を求める
		var blade_type = PlayerControllerUtilities.ArmsFormToBladeType(item_data.ArmsFormCategory);

		//生成初回
		const PlayerController.PlayerType player_type = PlayerController.PlayerType.Apc;
		// APCs are created with type Apc, their field object id value as the player id, male sex
		// and the spawning owner's id.
		controller.InitAtJustCreated(player_type, field_object_id.Value, field_object_id, blade_type, Geo.Common.Player.LooksParameters.SexTypeCode.Male, _apc_event.OwnerObjectId);

		// The GameObject is named "APC : " followed by the master's ApcId.
		controller.gameObject.name = "APC : " + master.ApcId;

		// 他プレイヤー生成
		this.on_create_other_player(controller);

		controller.SetArmsVisibleInCity(IsShowArmsInCity);
	}

	/// <summary>
	/// 通信上で送られてきたApcデータを削除する
	/// </summary>
	public void RemoveAllApc()
	{
		foreach(var field_id in this.list_apc_field_object_ids)
		{
			if (!this.dic_field_other_players.ContainsKey(field_id))
			{// No Key
				continue;
			}
		}

		// Only the recorded id list is cleared here; this method does not remove the APCs'
		// dictionary entries or controllers.
		this.list_apc_field_object_ids.Clear();
	}

	/// <summary>
	/// 対象の操作対象のモデル情報を作成
	/// </summary>
	/// <param name="_field_object_id">フィールドオブジェクトID</param>
	/// <param name="_apc_master">データマスタ</param>
	public void RequestLoadApcModel(Geo.Common.FieldObjectId _field_object_id, ApcSettingDataMaster _apc_master)
	{
		#region Preconditions

		// The loading flag blocks duplicate requests while a load is running; the callback clears
		// it once the model is built.
		var field_player_data = this.find_field_other_player_data(_field_object_id);
		
		// ロード中フラグが設定されているなら処理を行う必要が無い
		if (field_player_data.isModelStructuring)
		{
			// ロード中である為、処理しない
			return;
		}
		field_player_data.SetModelStructuringFlag(true);

		#endregion Preconditions

		// Prefab名
		var mesh_name = _apc_master.ModelResourceName;
		var apc_path = ApcPathRoot;
		// A model resource name of M, for example, gives the path "Character/NPC/M/Prefabs/M".
		var prefab_path = apc_path + mesh_name + "/Prefabs/" + mesh_name;

		// 非同期ロード開始
		Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject, Geo.Common.FieldObjectId>(
			prefab_path,
			_field_object_id,
			this.load_async_apc_model_callback,
			ResourceManager.ResourceLocation.Auto);
	}

	/// <summary>
	/// 非同期ロードコールバック
	/// </summary>
	/// <param name="_load_object">ロードオブジェクト</param>
	/// <param name="_field_object_id">フィールドオブジェクトID</param>
	private void load_async_apc_model_callback(
		ResourceHolder _load_object, Geo.Common.FieldObjectId _field_object_id)
	{
		// A null holder is ignored. When the APC has left before the load finishes, the holder is
		// disposed and nothing is built.
		if(_load_object == null)
		{
			return;
		}
		var field_player_data = this.find_field_other_player_data(_field_object_id);

		if(field_player_data == null)
		{
			_load_object.Dispose();
			return;
		}

		#region リソース展開

		// The resource is taken out before the holder is disposed, and a null resource means the
		// load failed.
		var resource_object = _load_object.GetResource<GameObject>();
		_load_object.Dispose();
		if (resource_object == null)
		{
			// ロードに失敗している
			return;
		}
		// The loaded prefab is instantiated and attached to the APC's existing controller as its
		// model.
		var instantiate_object = Instantiate(resource_object) as GameObject;

		#endregion リソース展開

		// コントローラー
		var controller = field_player_data.playerController;

		// モデル反映
		var model_controller = PlayerControllerUtilities.SetupPlayerModel(instantiate_object, controller, null, true);

		// モデルのセットアップ設定を行う
		if (model_controller != null)
		{
			// Model settings are applied only when model setup returned a model controller; the
			// area shadow is reset in either case.
			controller.SetupModelsSetting();
		}

		// エリア影の再設定
		controller.ResetAreaShadow();

		// 表示フラグ
		field_player_data.SetModelStructuringFlag(false);
	}

	#endregion APC関連

	#region 公開処理

	/// <summary>
	/// 操作プレイヤーなどの表示設定を行う
	/// </summary>
	/// <param name="_mode">対象</param>
	/// <param name="_is_enable">表示</param>
	public void SetVisiblePlayer(VisibleTarget _mode, bool _is_enable)
	{
		// あんまり他プレイヤー以外の表示変更処理は使わないかもしれないので分ける
		if (_mode != VisibleTarget.OnlyOther)
		{
			// 自プレイヤーの表示を操作する
			this.fieldOwnPlayerData.playerController.SetVisible(_is_enable);
		}

		// Other players are changed whatever the render budget, so the next periodic visibility
		// pass can change them again.
		var elem = this.dic_field_other_players.GetEnumerator();

		while (elem.MoveNext())
		{
			if (null != elem.Current.Value.playerController)
			{
				elem.Current.Value.playerController.SetVisible(_is_enable);
			}
		}
	}

	/// <summary>
	/// プレイヤーの名前表示を設定を行う
	/// </summary>
	/// <param name="_mode">対象</param>
	/// <param name="_is_enable">表示</param>
	public void SetVisiblePlayerName(VisibleTarget _mode, bool _is_enable)
	{
		// あんまり他プレイヤー以外の表示変更処理は使わないかもしれないので分ける
		if(_mode != VisibleTarget.OnlyOther)
		{
			// プレイヤーの名前表示を操作する
			this.fieldOwnPlayerData.playerController.SetUINameActive(_is_enable);
		}

		// Name plates of other players are set without regard to renderer state; show_player and
		// hide_player may change them again later.
		var elem = this.dic_field_other_players.GetEnumerator();

		while (elem.MoveNext())
		{
			if (null != elem.Current.Value.playerController)
			{
				elem.Current.Value.playerController.SetUINameActive(_is_enable);
			}
		}
	}

	/// <summary>
	/// 屋内の同期で腕の状態を反映する
	/// </summary>
	/// <param name="_is_active">腕を出すか</param>
	public void SetArmsVisibleInCity(bool _is_active)
	{
		// The flag is stored so that controllers created or attached later, both own and other,
		// receive the same value.
		IsShowArmsInCity = _is_active;

		if (fieldOwnPlayerData != null)
		{
			this.fieldOwnPlayerData.playerController.SetArmsVisibleInCity(IsShowArmsInCity);
		}

		var elem = this.dic_field_other_players.GetEnumerator();

		while (elem.MoveNext())
		{
			if (null != elem.Current.Value.playerController)
			{
				elem.Current.Value.playerController.SetArmsVisibleInCity(_is_active);
			}
		}
	}

	#endregion 公開処理

	/// <summary>
	/// Adds the own player to the minimap, doing nothing when no own player is attached.
	/// </summary>
	public void CreateOwnPlayerMinimapInfo()
	{
		if(this.fieldOwnPlayerData == null)
		{
			return;
		}

		// ミニマップにプレイヤー情報追加
		SingletonMonoBehaviour<UIBtlMinimap>.Instance.AddPlayerInfo(this.fieldOwnPlayerData);
	}



#region debug_log


	/// <summary>
	/// Calls to this method are kept only when the LOG_DEATAIL_ADD_LIST symbol is defined.
	/// </summary>
	[System.Diagnostics.Conditional("LOG_DEATAIL_ADD_LIST")]
	private void log_member_list()
	{
	}
#endregion debug_log
}
