/*
 * Drives entry into a field and keeps the server's answer until the scene can use it.
 * RequestFieldEnter locks out further requests, resolves the field ID and arms mode, starts the
 * entrant controller and stores one-shot success and failure callbacks. A response arrives through
 * recv_field_entrant or on_receive_FieldEntarantRes, which clears the lock, reports the result to
 * the controller, stores the packet and runs one callback. AttachReceivedData later turns the
 * stored data into enemies, spawn defaults, players and APCs, then clears it. The relogin path
 * requests the last field and attaches at once, without touching the lock or the callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Geo.Common;
using Geo.Common.Packet;
using Geo.Client.Comm;
using Garnorex.Photon.Packet;

public class FieldAccessManager : SingletonDeletableMonoBehaviour<FieldAccessManager>
{
    FieldEntrantController field_entrant_controller;

    /// <summary>
    /// Set by RequestFieldEnter and cleared only when a response is handled; while it is set, new
    /// RequestFieldEnter calls return at once and neither callback runs.
    /// </summary>
    bool request_lock;

    /// <summary>
    /// Holds a successful response until AttachReceivedData consumes it; null means there is
    /// nothing to attach.
    /// </summary>
    FieldEntrantRes received_packet;
    /// <summary>
    /// Enemy pop parameters from the response, keyed by FieldObjectId.Value, so entries can be
    /// removed by ID before attaching.
    /// </summary>
    Dictionary<int, EnemyPopEvent> dict_enemy_pop_params = new Dictionary<int, EnemyPopEvent>();
    List<ApcPopEvent> list_apc_pop_event = new List<ApcPopEvent>();

    Action callback_entrant_success;
    Action callback_entrant_fail;

    public IFieldEntrantController fieldEntrantController {
        get {
            return field_entrant_controller;
        }
    }

    void Awake()
    {
        SetParent("SysManager");
        field_entrant_controller = new FieldEntrantController();
    }

    void Update()
    {
        if (field_entrant_controller != null) {
            field_entrant_controller.Update();
        }
    }

    public void RequestFieldEnter(FieldId _field_id, FieldPlayerSpawnID _field_player_spawn_id, Action _callback_success, Action _callback_fail)
    {
        if (request_lock) {
            return;
        }
        request_lock = true;

        // An invalid field ID is replaced by the permanent field of the field set that owns the
        // spawn point.
        if (Geo.Common.FieldId.InvalidFieldId == _field_id) {
            ushort field_set_id = Singleton<FieldDataManager>.Instance.GetFieldSetIdFromSpawnPoint(_field_player_spawn_id);
            _field_id = Geo.Common.FieldId.CreatePermanenceFieldId(field_set_id);
        }

        // Without a GameManager or a player controller, the request uses the enum's default arms
        // mode.
        var arms_type = default(GameParameter.ArmsModeType);
        if (SingletonMonoBehaviour<GameManager>.IsEntity) {
            if (SingletonMonoBehaviour<GameManager>.Instance.playerController != null) {
                arms_type = SingletonMonoBehaviour<GameManager>.Instance.playerController.armsMode;
            }
        }
        
        field_entrant_controller.ResetState();
        // The last argument is true here and false in the public StartEntrant, which stores no
        // callbacks and takes no lock.
        field_entrant_controller.StartEntrant(_field_id, _field_player_spawn_id, arms_type, true);

        // The callbacks are kept only until invoke_callback runs, which consumes them.
        callback_entrant_success = _callback_success;
        callback_entrant_fail = _callback_fail;
    }

    void on_receive_FieldEntarantRes(FieldEntrantRes _field_entrant_response)
    {
        request_lock = false;

        var result = _field_entrant_response.Result;
        // A restricted spawn point is reported to the controller with an extra true flag; every
        // other non-successful result uses the single-argument call.
        if (result == FieldEntrantRes.RequestResult.FailedRestrictedSpawnPoint)
        {
            field_entrant_controller.OnReceiveFieldEntrantResponse(false, true);
            invoke_callback(false);
            return;
        }
        else if (result != Geo.Common.Packet.FieldEntrantRes.RequestResult.Successful) {
            field_entrant_controller.OnReceiveFieldEntrantResponse(false);
            invoke_callback(false);
            return;
        }
        
        field_entrant_controller.OnReceiveFieldEntrantResponse(true);

        // The packet is stored before the success callback runs, so that callback can already call
        // AttachReceivedData.
        receive_response_packet(_field_entrant_response);

        CommunicationBehaviour.Instance.StartHoldEventPacket();

        invoke_callback(true);
    }

    void invoke_callback(bool _is_success)
    {
        if (_is_success) {
            if (callback_entrant_success != null) {
                callback_entrant_success();
            }
        }
        else {
            if (callback_entrant_fail != null) {
                callback_entrant_fail();
            }
        }
        // Clearing both callbacks makes each stored pair fire at most once; a later response with
        // no new request runs neither.
        callback_entrant_success = null;
        callback_entrant_fail = null;
    }


    void receive_response_packet(FieldEntrantRes _packet)
    {
        received_packet = _packet;

        // List to Dictionary.
        dict_enemy_pop_params.Clear();
        var enemy_pop_params = _packet.GetEnemyPopParameters();
        foreach (var enemy_pop_pram in enemy_pop_params) {
            // Dictionary.Add throws if two pop parameters share the same FieldObjectId.Value.
            dict_enemy_pop_params.Add(enemy_pop_pram.FieldObjectId.Value, enemy_pop_pram);
        }
    }

    void fix_received_enemy_pop_params(int[] _exit_ids)
    {
        // IDs that are not in the dictionary are skipped, so the list may contain IDs that no
        // enemy uses.
        foreach (var exit_id in _exit_ids) {
            if (dict_enemy_pop_params.ContainsKey(exit_id)) {
                dict_enemy_pop_params.Remove(exit_id);
            }
        }
    }

    public void AttachReceivedData()
    {
        // Without a stored packet this is a no-op, so a second call after attaching does nothing
        // until the next response arrives.
        if (received_packet == null) {
            return;
        }
        // Enemies are created first, then the controller's spawn defaults are set from the packet,
        // then players and APCs are created.
        create_enemies();

        field_entrant_controller.SetSpawnDefaultData(received_packet);

        create_players();

        create_apc();

        // Clearing afterwards keeps the same data from being attached twice.
        received_packet = null;
        dict_enemy_pop_params.Clear();
        list_apc_pop_event.Clear();
    }

    void create_enemies()
    {
        var list = new List<EnemyPopEvent>();
        list.AddRange(dict_enemy_pop_params.Values);
        // If no EnemyManager exists, no enemies are created, but the dictionary is still cleared
        // by AttachReceivedData.
        if (EnemyManager.IsEntityInstance) {
            EnemyManager.Instance.CreateEnemies(list);
        }
    }

    void create_players()
    {
        if (FieldPlayerManager.IsEntityInstance) {
            FieldPlayerManager.Instance.OnReceivedFieldEntrantResponse(received_packet);
        }
    }

    void create_apc()
    {
        foreach (var pop_event in list_apc_pop_event) {
            FieldPlayerManager.Instance.OnReceivedApcPopEvent(pop_event);
        }
    }

    public void StartEntrant(FieldId _field_id, FieldPlayerSpawnID _field_player_spawn_id, GameParameter.ArmsModeType _arms_mode)
    {
        // Returns quietly if called before Awake has created the controller.
        if (field_entrant_controller == null) {
            return;
        }
        field_entrant_controller.StartEntrant(_field_id, _field_player_spawn_id, _arms_mode, false);
    }

    public bool SendRequestFieldEntrant(FieldId _field_id, FieldPlayerSpawnID _spawn_id, GameParameter.ArmsModeType _arms_mode_type)
    {
        var req_cmd = FieldEntrantReq.CreateFieldEntrantRequest(_field_id, (int)_spawn_id, _arms_mode_type);
        // Waits 10 for the response; recv_field_entrant releases request_lock and reports
        // failure when the cast yields null.
        return ReqResTimeoutTask.Create(req_cmd, 10, recv_field_entrant);
    }

    public bool SendRequestLastFieldEntrant(GameParameter.ArmsModeType _arms_mode_type)
    {
        var req_cmd = FieldEntrantReq.CreateLastFieldEntrantRequest(_arms_mode_type);
        // The response goes to rect_relogin_field_entrant, which reports to the controller but
        // neither releases request_lock nor runs the entry callbacks.
        return ReqResTimeoutTask.Create(req_cmd, 10, rect_relogin_field_entrant);
    }

    void recv_field_entrant(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        FieldEntrantRes res_cmd = ReqResTimeoutTask.ResponsePacketCast<FieldEntrantRes>(_packet_base);
        if (res_cmd == null) {
            request_lock = false;
            field_entrant_controller.OnReceiveFieldEntrantResponse(false);
            invoke_callback(false);
            return;
        }
        on_receive_FieldEntarantRes(res_cmd);
    }

    void rect_relogin_field_entrant(ReqResTimeoutResult _result, PacketBase _packet_base)
    {
        FieldEntrantRes res_cmd = ReqResTimeoutTask.ResponsePacketCast<FieldEntrantRes>(_packet_base);
        // A missing packet and an unsuccessful result are both reported as a plain failure, and
        // nothing is stored.
        if (res_cmd == null || res_cmd.Result != FieldEntrantRes.RequestResult.Successful) {
            field_entrant_controller.OnReceiveFieldEntrantResponse(false);
            return;
        }

        field_entrant_controller.OnReceiveFieldEntrantResponse(true);

        // Unlike the normal entry path, the data is attached immediately and StartHoldEventPacket
        // is not called.
        receive_response_packet(res_cmd);

        AttachReceivedData();
    }
}
