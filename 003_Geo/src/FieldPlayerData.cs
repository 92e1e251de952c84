using System;
using UnityEngine;

/// <summary>
/// フィールド上にいるプレイヤーに関する情報を保持するクラスです.
/// </summary>
public class FieldPlayerData
{
    //ダミー箇所
    ////  EN This is dummy about point of increasing when level up.
    ////  JP この一定量増加はレベルアップしたときの増加値のダミーです.
    private const int DUMMY_GAIN_STATUS_POINT = 2;
    private const int DUMMY_GAIN_SKILL_POINT = 1;

    private const float INTERVAL_PASS_BULLET_HIT_EFFECT_SEC = 0.35f;

    #region Constructer
    /// <summary>
    ///  EN On your own player.
    ///  JP 自分自身のプレイヤーに対して行います
    /// </summary>
    private FieldPlayerData(CharaParam _chara_param, PlayerController _player_controller, IEquipItemCollection _equip_collection)
    {
        playerId = _chara_param.playerId;
        playerName = _chara_param.Name;
        playerController = _player_controller;
        isOwnPlayer = true;
        equipCollection = _equip_collection;
	    fieldObjectId = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(playerId);

        //  EN First data does not have structurated the model of the player.
        //  JP プレイヤーのモデルをまだ構成していないデータです。
        isModelStructuring = false;
    }

    /// <summary>
    /// EN When you log in this field, someone already exists on this field.
    /// JP この場所にログインしたときすでにいるプレイヤー用のコンストラクタです.
    /// </summary>
    private FieldPlayerData(Geo.Common.Packet.FieldEntrantOtherEvent _event)
    {
        playerId = _event.PlayerId;
	    fieldObjectId = _event.ObjectId;
        playerName = _event.Looks.Name;
        playerLevel = _event.PlayerLevel;
        looksParam = _event.Looks;
        position = new Vector3(_event.Position[0], _event.Position[1], _event.Position[2]);
        rotation = _event.RotateYDegree;
        isDead = _event.IsDeadState;
        // Arms mode from the event is used only on a battle field. Everywhere else the player is
        // treated as carrying both arms, so a stale battle arms mode never carries over.
        if (SingletonDeletableMonoBehaviour<FieldManager>.Instance.IsBattleField() == true)
            armsMode = _event.ArmsMode;
        else
            armsMode = Geo.Common.GameParameter.ArmsModeType.BOTH;
        abyssFactorId = _event.AbyssFactorId;
        abyssFactorLevel = _event.AbyssFactorLevel;
        isOwnPlayer = false;
        // Other players arrive with equipment ids only, so a simple collection is used. The
        // equipment in the event is loaded first so the record is complete before any model is
        // built.
        equipCollection = new EquipItemSimpleCollection();	//装備IDしかないのでシンプルな装備コレクション
        
        //イベントの中に現在装備しているデータがあるのでまずはそちらを読み込んでおく
        IEquipItemSimpleCollection sim_collection = equipCollection as IEquipItemSimpleCollection;
        var equip = _event.GetEquipData();
        if (sim_collection != null)
        {
            for( int i = 0; i < equip.Count; i++ )
            {
                sim_collection.PutOn(equip[i].PartsType, equip[i].ItemMasterId, false);
            }
        }

        // Integer division drops the remainder: 2500 ms gives 2 seconds, and 999 ms or less gives
        // 0.
        LinkAidRemainSecAtFieldEntrant = _event.LinkAidRemainMSec / 1000;

        //  EN First data does not have structurated the model of the player.
        //  JP プレイヤーのモデルをまだ構成していないデータです。
        isModelStructuring = false;
    }

    //APCは通信で取得したデータをそのまま保持せず、再生用のデータを保持する

    /// <summary>
    /// EN About APC.  because I don't save the data Get in communication as it is .
    /// JP APCに対して行います。
    /// </summary>
    private FieldPlayerData(Geo.Common.Packet.IApcPopPacket _event, ApcSettingDataMaster _master)
    {
        // An APC has no player id of its own, so its field object id value doubles as playerId.
        playerId = _event.FieldObjectId.Value;
        fieldObjectId = _event.FieldObjectId;
        apcSettingMaster = _master;
        playerName = Singleton<TextDataManager>.Instance.GetCategorizeTextData
            (
                WordsAndTextCategory.CharacterName, _master.NameId
            );
        // APCs carry no level, so 0 is kept for the whole life of the record.
        playerLevel = 0;
        position = new Vector3(_event.Position[0], _event.Position[1], _event.Position[2]);
        rotation = _event.RotationYDegree;
        armsMode = _event.ArmsMode;
        isOwnPlayer = false;
        equipCollection = new EquipItemSimpleCollection(); // 装備IDしかないのでシンプルな装備一式を使う

        //  EN First data does not have structurated the model of the player.
        //  JP プレイヤーのモデルをまだ構成していないデータです。
        isModelStructuring = false;
    }
    #endregion

    /// <summary>
    /// EN Initializie oneself player.  No data parameter.
    /// JP 自分自身のプレイヤーを初期化 引数はパラメータのデータはいりません.
    /// </summary>
    public static FieldPlayerData CreateOwnPlayerData(CharaParam _chara_param, PlayerController _player_controller, IEquipItemCollection _equip_collection)
    {
        // Returns null instead of throwing, so callers must check the result.
        if (null == _player_controller)
        {
            return null;
        }

        if (_chara_param == null)
        {
            return null;
        }

        return new FieldPlayerData(_chara_param, _player_controller, _equip_collection);
    }

    /// <summary>
    /// EN In a place where you log in this, the player who already existed Initialize data object.
    /// JP この場所にログインした時にすでにいたプレイヤーのデータオブジェクトを初期化
    /// </summary>
    public static FieldPlayerData CreateOtherPlayerData(Geo.Common.Packet.FieldEntrantOtherEvent _event)
    {
        // A null event gives a null record, not an exception.
        if (_event == null)
        {
            return null;
        }
        return new FieldPlayerData(_event);
    }

    /// <summary>
    /// EN About APC.  Initialize structured players Find communication and save structured players owned by GameManager.
    /// JP APCに対して行います。 構成したデータを予めもっている構成プレイヤーデータを通信でプレイヤーが見つけたら初期化して、GameManagerが持つ構成プレイヤーに記録する１箇所だけ使用します
    /// </summary>
    public static FieldPlayerData CreateApcData(Geo.Common.Packet.IApcPopPacket _event, ApcSettingDataMaster _master)
    {
        // A null event gives null. A null master is not checked here, and the constructor reads
        // its NameId.
        if (_event == null)
        {
            return null;
        }
        return new FieldPlayerData(_event, _master);
    }

    #region Property

    /// <summary>
    /// EN Player ID.
    /// JP プレイヤーのID.
    /// </summary>
    public int playerId { get; private set; }

    /// <summary>
    /// EN Player's is only in field. ObjectID.
    /// JP フィールド上でのプレイヤーのみのオブジェクトID
    /// </summary>
    public Geo.Common.FieldObjectId fieldObjectId { get; private set; }

    /// <summary>
    /// EN Player controller.
    /// JP プレイヤーコントローラー.
    /// </summary>
    public PlayerController playerController { get; private set; }

    /// <summary>
    /// EN Rendering priority parameter.
    /// JP 描画優先パラメータデータ.
    /// </summary>
    public PlayerRenderingPriorityParameter renderingPriorityParameter { get; private set; }

    /// <summary>
    /// EN Player's name.
    /// JP プレイヤーの名前.
    /// </summary>
    public string playerName { get; private set; }

    /// <summary>
    /// EN Player's level.
    /// JP プレイヤーのレベル.
    /// </summary>
    public int playerLevel { get; private set; }

    /// <summary>
    /// EN Dead state.
    /// JP 死亡情報.
    /// </summary>
    public bool isDead { get; private set; }


    /// <summary>
    /// EN  GETリンク救助入った時、リンク救助の残り時間
    /// JP  接続助けが残った時間を入ると、リンク救助へ転送
    /// </summary>
    public float LinkAidRemainSecAtFieldEntrant { get; private set; }

    /// <summary>
    /// EN Player looks.
    /// JP プレイヤーの見た目.
    /// </summary>
    public Geo.Common.Packet.Utility.PlayerLooksPacketParameter looksParam { get; private set; }

    /// <summary>
    /// EN Position.
    /// JP プレイヤーの位置.
    /// </summary>
    public Vector3 position { get; private set; }

    /// <summary>
    /// EN Player's rotation.
    /// JP プレイヤーの向き.
    /// </summary>
    public float rotation { get; private set; }

    /// <summary>
    /// EN 装備状態.
    /// JP プレイヤーが腕アビスドライブを装備
    /// </summary>
    public Geo.Common.GameParameter.ArmsModeType armsMode { get; private set; }

    /// <summary>
    /// JP プレイヤーが装備中のアビスドライブのID.
    /// </summary>
    public int abyssFactorId { get; private set; }

    /// <summary>
    /// JP プレイヤーが装備中のアビスドライブのレベル.
    /// </summary>
    public int abyssFactorLevel { get;private set; }

    /// <summary>
    /// EN True, if it is Player world.
    /// JP ワールドのプレイヤーならTrueになる.
    /// </summary>
    public bool isOwnPlayer { get; private set; }

    /// <summary>
    /// EN Player have equipment collection.
    /// JP プレイヤーが装備しているアイテムのコレクション.
    /// </summary>
    public IEquipItemCollection equipCollection { get; private set; }

    /// <summary>
    /// EN  Structure flag of model by drawing of second or the combination of APC if you are the first data,.
    /// JP モデルを構成するかのフラグを描画二回目以降もしくはアバターの組み合わせから構成するかはフラグによる初回のデータならここがfalse、
    /// </summary>
    public bool isModelStructuring { get; private set; }

    /// <summary>
    /// ApcModelPlayer
    /// </summary>
    public bool isApcModelPlayer
    {
        get
        {
            // A non-null APC setting master is what marks a record as an APC. Only the APC
            // constructor sets it.
            return !(null == apcSettingMaster);
        }
    }

    /// <summary>
    /// EN In the case of APC, with the setup data. 
    /// JP APCのイベントの場合は、設定データを持つ。
    /// </summary>
    public ApcSettingDataMaster apcSettingMaster {get;private set; }
    #endregion
    
    /// <summary>
    /// EN アサインプレイヤーコントローラー.
    /// JP Add PlayerController and all data. The result is same thing itying to PlayerController.
    /// </summary>
    public void AttachPlayerController(PlayerController _player_controller)
    {
        // A null controller is allowed and detaches the record. The rendering priority is rebuilt
        // only for a non-null controller, so the old priority parameter stays when detaching.
        playerController = _player_controller;
        if (null != playerController)
        {
            renderingPriorityParameter = new PlayerRenderingPriorityParameter(_player_controller);
        }
    }

    /// <summary>
    /// Setting the structurated model alredy.
    /// アバターを構成したフラグをセット
    /// </summary>
    public void SetModelStructuringFlag(bool _is_structure)
    {
        isModelStructuring = _is_structure;
    }

    /// <summary>
    /// EN All color setting from the save valve data.
    /// JP 保持しているデータから色設定を入れて返す
    /// </summary>
    public AvatarColorSettings GetAllColorSettings()
    {
        return new AvatarColorSettings(
            Singleton<PlayerColorDataManager>.Instance.GetColor(PlayerColorCategory.EYE_COLOR, looksParam.EyeColor),
            Singleton<PlayerColorDataManager>.Instance.GetColor(PlayerColorCategory.SKIN_COLOR, looksParam.SkinColor),
            Singleton<PlayerColorDataManager>.Instance.GetColor(PlayerColorCategory.HAIR_COLOR, looksParam.HairColor));
    }

    /// <summary>
    /// EN You can signal PlayerController all the things receiving current respondence and achieve a player instance directly unlike OnReceiveReciptEvent.
    /// JP OnReceiveCreateEventと違って直接プレイヤーインスタンスが手に入った場合の現在のレスポンスを受信したものではPlayerControllerに全部シグナル飛ばせる
    /// </summary>
    public void OnReceivedFieldEntrantResponse(Geo.Common.Packet.FieldEntrantRes _field_entrant_res)
    {
        // The field object id assigned by the server replaces the one derived from the player id
        // at construction.
        fieldObjectId = _field_entrant_res.OwnFieldObjectId;

        //  EN STATUS ability parameter setting
        //  JP STATUS能力パラメータ設定	
        Geo.Common.Packet.AragamiBulletGetEvent bullet_param = _field_entrant_res.GetAragamiBulletParameter();
        AragamiBulletController aragami_bullet = SingletonMonoBehaviour<GameManager>.Instance.aragamiBulletController;
        aragami_bullet.SetAragamiBullet(bullet_param);

        //  EN MyStealthField state
        //  JP 自分のステルスフィールド状態
        IStealthFieldController stealth_field_controller = playerController.GetOperationUnit<IStealthFieldController>(OperationUnitType.StealthFieldController);
        if (stealth_field_controller != null)
            stealth_field_controller.OnChangeStealthFieldState(_field_entrant_res.IsActiveStealthField, false, true);

        // Only a change of dead state is acted on. If local and server already agree, no revive or
        // death handling runs.
        if (isDead)
        {
            //  EN It recovers.
            //  JP 蘇生する
            if (!_field_entrant_res.IsDead)
            {
                // Revival uses the controller's current position and facing, because the entrant
                // response gives only HP.
                OnReceivedRecoveryEvent(Geo.Common.GameParameter.RecoveryType.RESPAWN, _field_entrant_res.CurrentHitPoint, 
                                        playerController.Position, playerController.rotateYAxis);
            }
        }
        else
        {
            //  EN It kills.
            //  JP 殺す
            if (_field_entrant_res.IsDead)
            {
                OnReceiveDeadEvent();
            }
        }
    }

    /// <summary>
    /// EN Other updaters in field give data in explanation.
    /// JP フィールド上に他のプレイヤーがいる時ここでデータに入れて渡す説明
    /// </summary>
    public void OnReceiveFieldEntrantEventExist(Geo.Common.Packet.FieldEntrantOtherEvent _entrant_event)
    {
        //  EN About this structure player, because it is according to instanys to structure separately receiving, not receiving here
        //  JP この構成プレイヤーに対してはインスタンスを個別に受信して構成させているのでここでは受信しない

        //  EN Receive of the equipment change event.
        //  JP 装備変更のイベントを受信
        OnReceiveEquipChangeEvent(_entrant_event.GetEquipData(), _entrant_event.AbyssFactorId, _entrant_event.AbyssFactorLevel);
        
        // Integer division drops the remainder here too: 1999 ms gives 1 second. The value is
        // refreshed before ForceChangeToDeadState below reads it.
        LinkAidRemainSecAtFieldEntrant = _entrant_event.LinkAidRemainMSec / 1000;
        
        // Arms mode is taken from the event only on a battle field, otherwise BOTH. ChangeArmsType
        // then SetDefaultArmsState run in that order so the default state matches the new arms
        // type.
        if (SingletonDeletableMonoBehaviour<FieldManager>.Instance.IsBattleField() == true)
            armsMode = _entrant_event.ArmsMode;
        else
            armsMode = Geo.Common.GameParameter.ArmsModeType.BOTH;

        playerController.ChangeArmsType(armsMode);
        playerController.SetDefaultArmsState();
 
        // 状態異常へ反映
        if (_entrant_event.Buffs != null)
        {
            // The buff list is copied to an array before it is handed to the buff controller.
            Geo.Common.Packet.ModifiedBuff[] buffs = _entrant_event.Buffs.ToArray();
            if (buffs != null)
            {
                var controller = playerController.GetOperationUnit<IPlayerBuffController>(OperationUnitType.BuffController);
                controller.RefleshBuff(buffs);
            }
        }

        // As in the entrant response, only a difference between the local and server dead state
        // triggers a transition.
        if (isDead)
        {
            //  EN It recovers.
            //  JP 蘇生する
            if (_entrant_event.IsDeadState == false)
            {
                Vector3 pos = new Vector3() { x = _entrant_event.PositionX, y = _entrant_event.PositionY, z = _entrant_event.PositionZ };
                OnReceivedRecoveryEvent(Geo.Common.GameParameter.RecoveryType.RESPAWN, _entrant_event.Hp, pos, _entrant_event.RotateYDegree);
            }
        }
        else
        {
            //  EN It kills.
            //  JP 殺す
            if (_entrant_event.IsDeadState == true)
            {
                // The flag is set directly instead of calling OnReceiveDeadEvent, so the forced
                // dead state can take the remaining link-aid seconds.
                isDead = true;
                //  EN Set to deadstate.
                //  JP 瀕死状態に
                playerController.ForceChangeToDeadState( LinkAidRemainSecAtFieldEntrant );
            }
        }
    }

    /// <summary>
    /// EN Receive of the damage event.
    /// "this" is player getting damage.
    /// JP ダメージイベントの伝達.
    /// thisがダメージを受けたプレイヤー.
    /// </summary>
    public bool OnReceiveDamageEvent(
        Geo.Common.GameParameter.DamageLevel _damage_level,
        Geo.Common.GameParameter.GuardLevel _guard_level,
        int _damage_value,
        Geo.Common.Packet.DamageToPlayerEvent.Type _damage_type,
        Vector3 _position,
        float _rot_y)
    {
        if (null == playerController)
        {
            return false;
        }

        // For the local player only DAMAGE events are dropped, because hits are already judged
        // locally. RECOVCERY events still play the heal effect.
        if (isOwnPlayer && _damage_type == Geo.Common.Packet.DamageToPlayerEvent.Type.DAMAGE)
        {
            //  EN Damage event of my own player does not work.  Because of hit detection on my own local instance being first.
            //  JP 自分のプレイヤーのダメージイベントは機能しません。理由としてはローカルインスタンスを先行して当たり判定を行っているからですかね
            return false;
        }

        if (_damage_type == Geo.Common.Packet.DamageToPlayerEvent.Type.DAMAGE)
        {
            //  EN Damage is received.
            //  JP ダメージを受けた時
            playerController.SetPosition(_position, _rot_y);

            //  EN It carries out motions of damage reaction by specific damage.
            //  JP 特定のダメージ量で被ダメのリアクションのモーションあり
            Vector3 origin_position = -1 * playerController.transform.forward;
            IDamageManager damage_mng = playerController.GetOperationUnit<IDamageManager>(OperationUnitType.DamageManager);
            damage_mng.PlayDamageEventMotion(_damage_level, _guard_level, origin_position);

        }
        else if (_damage_type == Geo.Common.Packet.DamageToPlayerEvent.Type.RECOVCERY)
        {
            SingletonMonoBehaviour<ItemUseEffect>.Instance.PlayOneShotEffect(
                playerController.transform,
                ItemUseEffect.EffectId.Heal,
                playerController.PlayerId);
        }
        // True means the event was handled. False means there is no controller yet, or it is the
        // local player's own damage.
        return true;
    }

    /// <summary>
    /// EN Receiving event about buff and change HP bar and buff icon of players.
    /// JP バフに関するイベントを受けたらプレイヤーのHPバーやバフアイコンを変化させる
    /// </summary>
    public void OnReceiveBuffEvent(Geo.Common.Packet.ModifiedBuff[] _buff_dict)
    {
        if (null == playerController)
        {
            return;
        }

        //変更系のイベント
        if (playerController.isOwnPlayer == true)
        {
            //  EN To HUD.
            //  JP HUDに
            SingletonMonoBehaviour<PlayerStatusManager>.Instance.ChangeBuffEventField3D(_buff_dict);
        }
        else
        {
            IPlayerBuffController buffController = playerController.GetOperationUnit<IPlayerBuffController>(OperationUnitType.BuffController);
            buffController.DivideBuffEvent(_buff_dict);
        }   
    }

    /// <summary>
    /// EN Movement event of player.
    /// JP プレイヤー移動イベント.
    /// Not first notify after drawing position unless PlayerController connects but reserves it.
    /// </summary>
    public void OnReceiveMoveEvent(Vector3 _position, float _rotation, float _muzzle_dir, float _camera_rotation)
    {
        // Before a controller is attached, only the latest position and rotation are stored. They
        // are applied when the model is built.
        if (null == playerController)
        {
            position = _position;
            rotation = _rotation;
            return;
        }

        IOthersPlayerOnly otherPlayerOnlyExec = playerController.GetOperationUnit<IOthersPlayerOnly>(OperationUnitType.UniqueOperation);
        if (otherPlayerOnlyExec != null)
        {
            otherPlayerOnlyExec.RequestMoveToPosition(ref _position, _rotation, _muzzle_dir, _camera_rotation);
        }
    }

    /// <summary>
    /// EN Action event of player.
    /// "this is the other player" to receive event is other player.
    /// JP プレイヤーのアクションイベント.
    /// thisは「アクションイベントを受け取ったプレイヤー」=他プレイヤー.
    /// </summary>
    public void OnReceiveMotionEvent(
        ActionControl.ACTIONS _action_index, int _combo_count, int _motion_id, int _abyss_factor_id,
        Geo.Common.FieldObjectId _target_object_id, float _action_rotation_y,
        float[] _position, float _current_rot_y)
    {
        if (null == playerController)
        {
            return;
        }

        if (_position != null)
        {
            playerController.SetPosition(
                new Vector3() { x = _position[0], y = _position[1], z = _position[2] },
                _current_rot_y);
        }

        //アビスドライブ発動中かを判定して発動していたらそれに応じたアクションを返します
        bool is_abyss = _abyss_factor_id > 0;
        IOthersPlayerOnly othersPlayerOnlyExec = playerController.GetOperationUnit<IOthersPlayerOnly>(OperationUnitType.UniqueOperation);
        if (othersPlayerOnlyExec != null)
        {
            othersPlayerOnlyExec.RequestAction(_action_index, _combo_count, _motion_id, is_abyss, _target_object_id, _action_rotation_y);
        }
    }

    /// <summary>
    /// EN Player death event.
    /// JP プレイヤー死亡イベント.
    /// </summary>
    public void OnReceiveDeadEvent()
    {
        // The flag is set even without a controller, so a later attach or entrant event sees the
        // dead state.
        isDead = true;

        if ( null == playerController)
        {
            return;
        }

        playerController.ChangeToDeadState();
    }

    /// <summary>
    /// EN Recovering event of player.
    /// JP プレイヤー復帰イベント.
    /// </summary>
    public void OnReceivedRecoveryEvent(Geo.Common.GameParameter.RecoveryType _recovery_type, int _recovery_hp, Vector3 _pos, float _rotate_y )
    {
        // Cleared before any early return, so the record counts as alive even when there is no
        // controller.
        isDead = false;

        if (isOwnPlayer)
        {
            //  EN It is own player.
            //  JP 自分自身のプレイヤー.            
            SingletonDeletableMonoBehaviour<DeadStateManager>.Instance.RecvRecoveryEvent(_recovery_type, _pos, _rotate_y);
            SingletonMonoBehaviour<PlayerStatusManager>.Instance.ReseiveRecovery(_recovery_hp);
        }
        else
        {
            //  EN It is other player.
            //  JP 他プレイヤー.
            if (null == playerController)
            {
                return;
            }
            playerController.RecoverFromDeadState(_recovery_type, _pos, _rotate_y);

            //  EN It is one more confirmation necessary because of doing PlayerController to be able to confirm unmannedly, and it is AUTO link aid desirable.
            //  JP PlayerControllerが無人で確認できるようにしているので、もう一回確認が必要、かつAUTO link aidことが望ましい
            ILinkAidController link_aid_controller = SingletonMonoBehaviour<GameManager>.Instance.playerController.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
            if (link_aid_controller != null)
            {
                link_aid_controller.LinkAidCancel(this.fieldObjectId);
            }
           
        }
    }

    /// <summary>
    /// EN Link aid event.
    /// JP リンク救助イベント.
    /// </summary>
    public void OnLinkAidEvent(Geo.Common.FieldObjectId _target_object_id, Vector3 _target_pos, float _max_hp_recovery_sec)
    {
        ILinkAidController link_aid_controller = playerController.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
        link_aid_controller.LinkAidStart(_target_object_id, _target_pos, _max_hp_recovery_sec);
    }

    /// <summary>
    /// EN Link aid block event.
    /// JP リンク救助を邪魔された時切断
    /// </summary>
    public void OnLinkAidBlockEvent(Geo.Common.Player.LinkAidBlockType _block_type)
    {        
        IDeadStateController dead_state_controller = playerController.GetOperationUnit<IDeadStateController>(OperationUnitType.DeadStateController);
        dead_state_controller.SetLinkAidBlock(_block_type);
    }

    /// <summary>
    /// EN Drop list event.
    /// JP ドロップリスト告知イベント.
    /// </summary>
    public void OnReceiveDropListEvent(int[] _reward_item_ids)
    {
        // Loot notices are shown only for the local player.
        if (!isOwnPlayer)
        {
            return;
        }

        TextDataManager text_manager = Singleton<TextDataManager>.Instance;
        string msg_fmt = text_manager.GetToastMessage(WordsAndText.ToastMessageID.RewardMaterial);

        
        bool is_refresh_bag = false;
        

        foreach( int item_id in _reward_item_ids )
        {
            // An invalid id is reported as a full bag, with the error sound, and no bag refresh is
            // requested for it.
            if( ItemMasterDataManager.IsInvalidID(item_id) )
            {
                //エラー
                SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(text_manager.GetToastMessage(WordsAndText.ToastMessageID.BagInventoryFull));
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ERROR);
                continue;
            }

            //マスターIDからテキストを取り出す
            string item_name = item_master_id_to_item_text(item_id);
            
            // Ids with no master data are skipped silently.
            if( item_name == null )
            {
                continue;
            }

            SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(string.Format(msg_fmt, item_name));
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ITEM_GET);
            

            is_refresh_bag = true;
        }

        // The bag is marked dirty once, and only if at least one item was announced.
        if( is_refresh_bag )
        {
            SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag(InventoryDirtyFlag.Bag);
        }
    }

    /// <summary>
    /// EN Level up event.
    /// JP プレイヤーレベルアップイベント.
    /// </summary>
    public void OnReceiveLevelupEvent(int _level)
    {
        playerLevel = _level;
        if (isOwnPlayer)
        {
            //  EN It is own player.
            //  JP 自分自身.
            //  EN Presumption of an increase value for making animation.
            //  JP アニメーションを作るため増加値を算出
            int upLV = _level - SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentLevel;
            int upSts = DUMMY_GAIN_STATUS_POINT * upLV;
            int upSkill = DUMMY_GAIN_SKILL_POINT * upLV;

            SingletonMonoBehaviour<PlayerStatusManager>.Instance.LevelUp(_level);
            SingletonMonoBehaviour<PlayerStatusManager>.Instance.SetDirty();
            playerController.InvokeLevelup(_level);

            //トースト特殊処理
            string toastMessage = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.LevelupOwner);
            SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toastMessage);
            string toastfmt = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.StatusPointGain);
            toastMessage = string.Format(toastfmt, upSts);
            SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toastMessage);
            toastfmt = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.SkillPointGain);
            toastMessage = string.Format(toastfmt, upSkill);
            SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toastMessage);

        }
        else
        {
            //  EN It is other player.
            //  JP 他プレイヤー.
            //  EN Essentially, the Level of FieldPlayerData is the return.
            //  JP 本来はFieldPlayerData のLevelで返すのが筋
            if (playerController)
                playerController.SetNameBoardText(playerName, playerLevel);

            string toastfmt = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.LevelupOther);


            string chatMessage = string.Format(toastfmt, playerName, _level);
            SingletonMonoBehaviour<ChatTextManager>.Instance.AddText(chatMessage, FilterMenuManager.FILTER.System);

        }
    }

    /// <summary>
    /// EN Item usage event.
    /// JP アイテム使用者.
    /// </summary>
    public void OnReceiveUseItemEvent(int _master_id)
    {
    }

    [Obsolete]
    /// <summary>
    /// EN Arm breakdown event.
    /// JP 腕が壊れたイベント.
    /// </summary>
    public void OnReceiveArmsBreakEvent(Geo.Common.GameParameter.EquipPartsType _broke_parts_type)
    {
        // Only the local player's inventory is updated and announced.
        if (!isOwnPlayer)
        {
            return;
        }

        SingletonDeletable<InventoryDataManager>.Instance.ArmsBreak(_broke_parts_type);

        string toast_text = string.Format(
                Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.ArmsBroke),
                Singleton<TextDataManager>.Instance.GetEquipPartsText(_broke_parts_type));
        SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toast_text);

        SingletonMonoBehaviour<ChatTextManager>.Instance.AddText(toast_text, FilterMenuManager.FILTER.Warning);
        
        switch (_broke_parts_type)
        {
            case Geo.Common.GameParameter.EquipPartsType.ARM_LEFT:
            case Geo.Common.GameParameter.EquipPartsType.ARM_RIGHT:
            case Geo.Common.GameParameter.EquipPartsType.WEAPON:
                if (null != playerController)
                {
                    //  EN Breakdown of arm handling.
                    //  JP 腕が壊れた時の処理
                    SingletonMonoBehaviour<GameManager>.Instance.playerController.ArmsBroke(_broke_parts_type);
                }
                
                break;
        }
    }

    /// <summary>
    /// EN "Feed Repas" success event.
    /// JP 『食事』が成功した時のイベント
    /// </summary>
    public void OnReceiveEatSuccess()
    {
        if (null == playerController)
        {
            return;
        }

        var actCtrlManager = playerController.GetOperationUnit<ActionControl.IActCtrlsManager>(OperationUnitType.ActCtrlsManager);
        actCtrlManager.NotifySuccessEatAction();
    }

    /// <summary>
    /// EN Changing equipment details event.
    /// JP 装備変更を受信した時.
    /// </summary>
    public void OnReceiveEquipChangeEvent( System.Collections.ObjectModel.ReadOnlyCollection<Geo.Common.Packet.IEquipSimpleData> _equip_datas, int _abyss_factor_id, int _abyss_factor_level)
    {
        // The local player's equipment is managed elsewhere, so these events are ignored.
        if (isOwnPlayer)
        {
            //何もしない
            return;
        }

        //イベントの中に現在装備しているデータがあるのでまずはそちらを読み込んでおく
        IEquipItemSimpleCollection sim_collection = equipCollection as IEquipItemSimpleCollection;
        if (sim_collection != null)
        {
            for (int i = 0; i < _equip_datas.Count; i++)
            {
                sim_collection.PutOn(_equip_datas[i].PartsType, _equip_datas[i].ItemMasterId , false);
            }
        }

        // The received equipment is cached by player id so a controller created later can read it.
        SingletonMonoBehaviour<GameManager>.Instance.receivedPlayersParamData.AddEquipData(playerId, sim_collection.GetEquipData());

        //装備変更が行われていない場合はPlayerControllerがnull
        if ( null != playerController )
        {
            IOthersPlayerOnly otherPlayerOnlyExec = playerController.GetOperationUnit<IOthersPlayerOnly>(OperationUnitType.UniqueOperation);
            otherPlayerOnlyExec.SetEquip();
        }
        
        //よその人はアビスドライブを上書きして教え続けてもらわないと途中で博麦でたりしたときに前のやつのままになってしまう
        OnReceiveChangeAbyssFactorEvent(_abyss_factor_id, _abyss_factor_level);

        for (int i = 0; i < _equip_datas.Count; i++)
        {
            var equipData = _equip_datas[i];
            //装備しているものが銃かパスショットなら遠距離武器弾情報を読み込んでおく
            if (equipData.PartsType == Geo.Common.GameParameter.EquipPartsType.WEAPON
                || equipData.PartsType == Geo.Common.GameParameter.EquipPartsType.PASSIVE_SHOT)
            {
                // Bullet resources are preloaded for ranged weapon and passive shot parts.
                PlayerBullet.LoadBulletResource(equipData.ItemMasterId);
            }
        }
    }

    /// <summary>
    /// EN The change event of Abyss Factor.
    /// JP アビスドライブの変更イベント
    /// </summary>
    public void OnReceiveChangeAbyssFactorEvent(int _abyss_factor_id, int _abyss_factor_level)
    {
        // The local player and players with no controller yet are skipped. This applies to every
        // event that leads here.
        if (isOwnPlayer) { return; }

        if ( null == playerController ) { return; }

        //装備しているアビスドライブが見つかった場合は情報更新
        var abyss_data = new ReceivedPlayersParameter.EquipedAbyssDriveData(_abyss_factor_id, _abyss_factor_level);
        // The abyss drive is cached first, so the controller can apply it in Start if its timeline
        // data is still loading.
        SingletonMonoBehaviour<GameManager>.Instance.receivedPlayersParamData.AddEquipedAbyssDriveData(playerController.PlayerId, abyss_data);

        // まだタイムラインの読み込みが終わってなかったら後でPlayerControllerのStartで行われるようにする
        if ( playerController.finishLoadingTimelineData == false) { return; }

        playerController.SetAbyssDrive(_abyss_factor_id, _abyss_factor_level);
    }

    /// <summary>
    /// EN Stealth field event.
    /// JP ステルスフィールドイベント.
    /// </summary>
    public void OnReceiveStealthFieldEvent(bool _is_active)
    {
        if (null == playerController)
        {
            return;
        }

        IStealthFieldController stealth_field_executer = playerController.GetOperationUnit<IStealthFieldController>(OperationUnitType.StealthFieldController);
        bool is_other_player = playerController.isOtherPlayerOrApc;
        stealth_field_executer.OnChangeStealthFieldState(_is_active, is_other_player, false);
    }


    /// <summary>
    /// EN Gathering point reception.
    /// 採取ポイント受信.
    /// </summary>
    public void OnReceiveGatherItemResponse(Geo.Common.GameParameter.RequestResult _request_result,
                                            int _count,
                                            int[] _item_master_ids,
                                            ushort[] _item_amounts
                                            )
    {
        if (!isOwnPlayer)
        {
            return;
        }

        // A full bag shows a notice and sound only. Nothing is written to chat.
        if (_request_result == Geo.Common.GameParameter.RequestResult.FAILED_BAG_INVENTORY_FULL)
        {
            string toast_mes = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.BagInventoryFull);
            SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toast_mes);
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ERROR);

            //ログは出さない、もしくはエラー用に別途要件定義が必要
            return;
        }

        // Any other failure result is ignored without a notice.
        if (_request_result != Geo.Common.GameParameter.RequestResult.SUCCESS)
        {
            return;
        }

        //出現したドロップ品リストから個別情報を消す（バッグに入ったため）
        //コレクションへの操作をしてはいけない

        for (int i = 0; i < _count; ++i)
        {
            int item_id = _item_master_ids[i];
            //1件ずつ問い合わせ
            ItemMasterData master_data = Singleton<ItemMasterDataManager>.Instance.Find(item_id);
            if (master_data == null)
            {
                continue;
            }            

            string toast_mes = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.GetSomething);
            string item_name = Singleton<TextDataManager>.Instance.GetItemNameText(master_data);
            toast_mes = string.Format(toast_mes, item_name);

            ushort item_amount = _item_amounts[i];
            // A multiplier suffix is added only for amounts above 1.
            if (item_amount > 1)
            {
                //  EN Multiple.
                //  JP 乗数
                toast_mes +=
                    string.Format(" {0}{1}",
                                  Singleton<TextDataManager>.Instance.GetSymbolText(WordsAndText.SymbolTextID.Multiply),
                                  item_amount);
            }
            SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toast_mes);
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_BTL_ITEM_GET);
        }

        SingletonDeletable<InventoryCommManager>.Instance.AddDirtyFlag(InventoryDirtyFlag.Bag);
    }

    /// <summary>
    /// EN Pass shot effect.
    /// JP パスショットのエフェクト.
    /// </summary>
    public void PlayHitPassShotEffect()
    {
        // Nothing is played if the effect manager does not exist yet.
        if (!SingletonDeletableMonoBehaviour<EffectManager>.IsEntityInstance) { return; }

        EffectManager.GenerateEffectParam generate_param = new EffectManager.GenerateEffectParam(fieldObjectId, "ef_c_passbullet_hit", playerController.transform, Vector3.zero, false, 1.0f);
        int assign_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(generate_param);
        // The scheduler is given the effect id and a 0.35 s interval.
        SingletonDeletableMonoBehaviour<FieldManager>.Instance.RegisterPlayEffectScheduler(assign_id, INTERVAL_PASS_BULLET_HIT_EFFECT_SEC);
    }

    /// <summary>
    /// EN Toast message about link burst invoke.
    /// JP リアクション発動のトースト表示.
    /// </summary>
    public void AddLinkBurstToastMessage(string _link_player_name, byte _burst_level)
    {
        string toast_message_format = Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.InvokeLinkBurst);
        string toast_message = string.Format(toast_message_format, _link_player_name, _burst_level);
        SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toast_message);
    }

    /// <summary>
    /// Returns null when the id has no master data. Callers skip those items.
    /// </summary>
    private string item_master_id_to_item_text( int _item_master_id )
    {
        //アイテムIDあるかな
        var master = Singleton<ItemMasterDataManager>.Instance.Find(_item_master_id);

        if( master == null )
        {
            return null;
        }

        //取得メッセージ作成
        string item_name = Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.ItemData, master.NameID);

        return item_name;
    }

}
