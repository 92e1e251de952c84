/*
 * Tracks which buffs are active on one player and starts or stops each buff's visual effect and
 * its gameplay handler. Buff lists go through DivideBuffEvent, which treats a positive remaining
 * time as start and anything else as stop. They can also go through RefleshBuff, which first stops
 * every tracked buff missing from the new list. dic_effect_id is the record of active buffs,
 * mapping each to its spawned effect id or -1. dic_buff_effect maps three buff ids to handlers,
 * which need SetReferences called before use. After changes, the own player's buff UI and the
 * party member panel are refreshed.
 */
using System;
using System.Collections.Generic;

using Geo.Common.Packet;

using UnityEngine;

/// <summary>
/// プレイヤーのバフのイベントを管理する.
/// </summary>
public class PlayerBuffController : IPlayerBuffController, IPlayerOperationUnit {

    /// <summary>
    /// Stored for an active buff whose master data names no effect, so remove_buff knows there is
    /// nothing to remove.
    /// </summary>
    const int INVALID_GENERATED_EFFECT_ID = -1;

    /// <summary>
    /// バフのIDに対応したイベントのリスト.
    /// </summary>
    private readonly Dictionary<int, IPlayerBuffEffect> dic_buff_effect;

    /// <summary>
    /// プレイヤーコントローラー.
    /// </summary>
    private readonly PlayerController player_controller;

    /// <summary>
    /// バフIDに対応したエフェクトのID.
    /// </summary>
    private Dictionary<int, int> dic_effect_id;

    public PlayerBuffController(PlayerController _player_controller)
    {
        // バフイベントするもの達.
        this.dic_buff_effect = new Dictionary<int, IPlayerBuffEffect>
        {
            { 0, new PlayerBuffEffectInvalid() },
            { 5, new PlayerBuffEventJamming() },
            { 6, new PlayerBuffEventStun() },
        };

        this.dic_effect_id = new Dictionary<int, int>();

        this.player_controller = _player_controller;
    }
    
    public OperationUnitType OperationUnitType
    {
        get { return global::OperationUnitType.BuffController; }
    }

    public bool IsPublic
    {
        get { return true; }
    }

    public void SetReferences()
    {
        // 全部エフェクトにPlayerControllerを渡しておく.
        Dictionary<int, IPlayerBuffEffect>.Enumerator enumerator = this.dic_buff_effect.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Handlers receive the controller here, not in the constructor; this must happen
            // before any buff starts, since the jamming and stun handlers read the controller in
            // StartBuff.
            enumerator.Current.Value.SetController(this.player_controller);
        }
    }

    /// <summary>
    /// Player用のバフイベントの処理振分け.
    /// </summary>
    /// <param name="_a_buff">_a_buff.</param>
    public void DivideBuffEvent(ModifiedBuff[] _a_buff) {

        // A null or empty list returns before any UI refresh.
        if (_a_buff == null || _a_buff.Length == 0) {
            return;
        }
        for (int i = 0; i < _a_buff.Length; i++) {

            // 現在のバフ効果を反映.
            ModifiedBuff buff = _a_buff[i];

            // For example, id 6 with LifeTime 3 starts the stun, while id 6 with LifeTime 0 stops
            // it.
            this.affect_buff(buff.Id, buff.LifeTime);
        }

        // Buff icon and list UI are refreshed only for the locally controlled player.
        if (this.player_controller.isOwnPlayer) {

            //自機用UiのState更新.
            UIBtlBuffIcon.Instance.RefreshUI();
            UIBtlBuffList.Instance.RefreshBuffList();
        }

        //パーティメンバー
        if (UIBtlMemberInfoParty.IsEntity) {
            // The party panel receives the raw buff array, including entries that only stopped a
            // buff.
            UIBtlMemberInfoParty.Instance.SetPlayerBuff(this.player_controller.PlayerId, _a_buff);
        }
    }

    /// <summary>
    /// バフを影響させる.
    /// </summary>
    /// <param name="_buff_type">バフのタイプ.</param>
    /// <param name="_remain_time">バフ残り時間.</param>
    private void affect_buff(int _buff_type, float _remain_time) {

        // A remaining time of zero or less counts as a stop request.
        bool create = _remain_time > 0;
        if (create) {
            this.add_buff(_buff_type, _remain_time);

        } else {
            this.remove_buff(_buff_type);

        }
    }

    /// <summary>
    /// バフをリフレッシュする.
    /// </summary>
    /// <param name="_a_buff">_a_buff.</param>
    public void RefleshBuff(ModifiedBuff[] _a_buff) {

        List<int> now_use_id_list = new List<int>();
        if (_a_buff != null) {
            for (int i = 0; i < _a_buff.Length; i++) {
                now_use_id_list.Add(_a_buff[i].Id);
            }
        }

        // 現在のバフを取って.
        List<int> remove_buff_list = new List<int>();
        // Ids to drop are collected first and removed after the loop, because affect_buff removes
        // entries from dic_effect_id, and changing a dictionary while enumerating it throws.
        var enumerator = this.dic_effect_id.GetEnumerator();
        while (enumerator.MoveNext()) {
            int buff_id = enumerator.Current.Key;

            if (!now_use_id_list.Contains(buff_id)) {
                remove_buff_list.Add(buff_id);
            }
        }

        // 再生効果がないものは削除する.
        for (int i = 0; i < remove_buff_list.Count; i++) {
            // For example, with tracked {5, 6} and a new list [6], buff 5 is stopped; 6 then goes
            // to DivideBuffEvent, where add_buff skips it as already tracked.
            this.affect_buff(remove_buff_list[i], 0);
        }

        // 改めて再生効果を追加する.
        if (_a_buff == null || _a_buff.Length == 0) {
            // With an empty new list every tracked buff has just been stopped, so the UI is
            // refreshed and the party panel is told all buffs stopped.
            if (this.player_controller.isOwnPlayer) {
                UIBtlBuffIcon.Instance.RefreshUI();
                UIBtlBuffList.Instance.RefreshBuffList();
            }
            if (UIBtlMemberInfoParty.IsEntity) {
                UIBtlMemberInfoParty.Instance.SetPlayerStopAllBuff(this.player_controller.PlayerId);
            }
            return;
        }
        this.DivideBuffEvent(_a_buff);
    }

    /// <summary>
    /// 全てのバフを停止する.
    /// </summary>
    public void StopAllBuff() {
        // Uses the same collect-then-remove pattern as RefleshBuff; the own player's icon and list
        // UI are not refreshed here.
        var remove_buff_list = new List<int>();
        var enumerator = this.dic_effect_id.GetEnumerator();
        while (enumerator.MoveNext()) {
            var buff_id = enumerator.Current.Key;

            remove_buff_list.Add(buff_id);
        }

        // 再生効果がないものは削除する.
        for (int i = 0; i < remove_buff_list.Count; i++) {
            this.affect_buff(remove_buff_list[i], 0);
        }

        //パーティメンバー
        if (UIBtlMemberInfoParty.IsEntity) {
            UIBtlMemberInfoParty.Instance.SetPlayerStopAllBuff(this.player_controller.PlayerId);
        }

    }

    /// <summary>
    /// バフのエフェクトを再生する.
    /// </summary>
    /// <param name="_buff_type">バフのタイプ.</param>
    /// <param name="_remain_time">バフ残り時間.</param>
    private void add_buff(int _buff_type, float _remain_time) {

        // 既に再生している場合は処理しない.
        if (this.dic_effect_id.ContainsKey(_buff_type)) {
            // A repeated start is ignored, and its new remaining time is not applied.
            return;
        }

        // エフェクト生成.
        ActiveBuffMaster resistance = MasterDataManager.activeBuffData.Find(_buff_type);
        // An id missing from master data is not recorded and its handler is not started.
        if (resistance == null) {
            return;
        }

        int effect_id = INVALID_GENERATED_EFFECT_ID;

        // 指定されていない場合は、エフェクトを作らない.
        if (!string.IsNullOrEmpty(resistance.EffectName)) {
            // The effect follows the player's transform at the master data offset.
            var generate_param = new EffectManager.GenerateEffectParam(Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(this.player_controller.PlayerId),
                resistance.EffectName, this.player_controller.transform, resistance.EffectOffset, false, 1);

            effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(generate_param);
            SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(effect_id);
        }

        // Recorded even when no effect was made (-1), so the buff still counts as active for
        // remove_buff and RefleshBuff.
        this.dic_effect_id[_buff_type] = effect_id;

        // バフ効果に介する処理の場合.
        IPlayerBuffEffect buff_action;
        if (this.dic_buff_effect.TryGetValue(_buff_type, out buff_action)) {

            // 再生状態じゃない場合のみ再生.
            if (!buff_action.isAlreadyStart) {
                // The handler is started only if it reports not already started.
                buff_action.StartBuff(_remain_time);
            }
        }
    }

    /// <summary>
    /// 再生中のバフを止める.
    /// </summary>
    /// <param name="_buff_type">バフのタイプ.</param>
    private void remove_buff(int _buff_type) {

        int effect_id;
        if (this.dic_effect_id.TryGetValue(_buff_type, out effect_id)) {

            // Buffs recorded without an effect have nothing to remove.
            if (effect_id != INVALID_GENERATED_EFFECT_ID) {
                SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(effect_id);
            }
        }
        // Removing a missing key does nothing, and EndBuff below is still called even if the buff
        // was never tracked.
        this.dic_effect_id.Remove(_buff_type);

        // バフ効果に介する処理の場合.
        IPlayerBuffEffect buff_action;
        if (this.dic_buff_effect.TryGetValue(_buff_type, out buff_action)) {
            buff_action.EndBuff();
        }
    }
}
