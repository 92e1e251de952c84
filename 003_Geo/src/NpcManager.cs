/*
 * Singleton that tracks NPCs being created and NPCs already created. Each Update ticks the
 * creators, drops finished ones, and records which NPC the player is touching. The creation
 * callback parents the controller here, registers it by id, and adds a minimap icon when the data
 * asks for one.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.MasterData;

/// <summary>
/// NPCを管理する場所.
/// </summary>
public class NpcManager : SingletonDeletableMonoBehaviour<NpcManager> {

    private const float HIT_RADIUS = 0.0f; // 仮のプレイヤーあたり判定

	private Dictionary<int, NpcController> dict_npc = new Dictionary<int, NpcController>();
	private List<NpcCreator> list_npc_creator = new List<NpcCreator>();

	// NOTE まだ会話じゃないかもだからね...
	private int current_talk_target = 0;


	#region エントリー関数
	private void Awake () {
		this.SetParent ("FieldManager");
	}

	// インスタンスを破棄する前の処理
	public void PreDeleteInstance() {
		foreach( KeyValuePair<int, NpcController> pair in this.dict_npc ) {
			pair.Value.Clear();
		}
		this.dict_npc.Clear();
	}

	public void Update() {
		// NpcCreatorの更新.
		if( 0 < this.list_npc_creator.Count ) {
			for ( int i = 0; i < this.list_npc_creator.Count; i++ ) {
				this.list_npc_creator[i].Update();
			}

			// 生成が終わったやつは消す.
			this.list_npc_creator.RemoveAll(s => s.IsEndCreate );
		}

        if (0 < this.dict_npc.Count)
        {
            update_player_hit_check();
        }
	}
	#endregion


	#region 関数
	public bool CreateNpc(NpcData _npc_data) {

		NpcCreator creator = NpcCreator.CreateNpc (_npc_data, this.create_npc_callback);
		if (creator == null) {
			return false;
		}

		this.list_npc_creator.Add ( creator );

		return true;
	}

	public bool IsCreatedNpc(int _npc_id) {
		return this.dict_npc.ContainsKey(_npc_id);
	}

	public int GetCurrentPlayerHitNpcId() {
		return current_talk_target;
	}

    /// <summary>
    /// プレイヤーがNpcにぶつかっているかどうかのチェック
    /// </summary>
    private void update_player_hit_check()
    {
		// プレイヤー生成できていなかったら、チェック処理には入らない
		GameObject player = SingletonMonoBehaviour<GameManager>.Instance.player;
		if (player == null) {
			return;
		}

		// 判定.
		int hit_id = 0;
        foreach(var pair in this.dict_npc)
        {
			// The first hit in dictionary enumeration order wins. The player is tested with a
			// radius of 0.
			if( pair.Value.IsHit(player, 0.0f) ) {
				hit_id = pair.Key;
				break;
            }
        }
		this.current_talk_target = hit_id;
    }

	///<summary>
	/// 会話開始処理
	/// </summary>
	/// <param name="_npc_id">対象のID.</param>
	public void Talk(int _npc_id){
		if (this.dict_npc.ContainsKey (_npc_id)) {
			this.dict_npc [_npc_id].Talk (_npc_id);
		}
	}
    #endregion

    #region コールバック
	// npc生成が終わったとき.
	private void create_npc_callback(int _npc_id, NpcController _npc_controller) {

		if( null == _npc_controller || _npc_controller == null ) {
			return;
		}

		// 参照を持たせてもらう.
		_npc_controller.transform.parent = this.transform;

		// Dictionary.Add throws if this id is already registered.
		this.dict_npc.Add(_npc_id, _npc_controller);

		// 小マップにNPCのアイコンを設置する.
		NpcData npc_data = Singleton<FieldDataManager>.Instance.GetNpcData(_npc_id);
		if( npc_data == null ) {
			return;
		}

		// The icon sits at the NPC's position plus a horizontal offset from the NPC data.
		Vector3 npc_offset_pos = new Vector3 (npc_data.MinimapWorldOffsetPosX, 0.0f, npc_data.MinimapWorldOffsetPosZ);
		Vector3 world_pos = _npc_controller.transform.position + npc_offset_pos;

		if (npc_data.MiniMapIconType != (int)PlayerIconType.Invalid) {
			SingletonMonoBehaviour<UIBtlMinimap>.Instance.CreateNpcIcon(world_pos, 0.0f, (PlayerIconType)npc_data.MiniMapIconType);
		}
	}
	#endregion
}
