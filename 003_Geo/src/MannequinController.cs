/*
 * Builds and drives a display-only player model. LoadModel starts an asynchronous model creation,
 * and load_callback then loads the idle motions, dresses the model through chara_model_structure
 * from the current character parameters, and sets up a weapon that follows a hand offset bone.
 * Visibility is requested through SetVisible, but showing the model waits until the model, its
 * motions and every pending looks or equipment load are done. The completion callbacks registered
 * in the constructor replay the last request. Several methods return early or return zero while no
 * model is loaded, and DeleteModels releases the objects the class created.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;
using static Geo.Common.Player.LooksParameters;

/// <summary>
/// キャラ見せ用のモデル制御クラス
/// </summary>
public class MannequinController
{
    // 各モーション名
    const string CityIdleMale  = "STOP_Idle_City_M";
    const string CityIdleFemale  = "STOP_Idle_City_F";

    // 衣装アップ時のバトル
    const string BattleIdleShort  = "STOP_Idle_Short";
    const string BattleIdleLong   = "STOP_Idle_Long";
    const string BattleIdleBuster = "STOP_Idle_Buster";
    const string BattleIdleHammer = "STOP_Idle_Hammer";
    const string BattleIdleSpear  = "STOP_Idle_Spear";
    const string BattleIdleScythe = "STOP_Idle_Scythe";
    const string BattleIdleGun    = "STOP_Idle_Gun";
    /// <summary>
    /// SetBattleIdle uses the guard loop as the shield idle motion.
    /// </summary>
    const string BattleGuardLoop  = "SKAC_Guard_Loop_Share";

    // 各モーションID
    const int ID_CityIdleMale  = 1;
    const int ID_CityIdleFemale  = 2;
    /// <summary>
    /// Battle IDs 3 to 10 follow the same order as the battle names above. Only one of IDs 1 and 2
    /// is loaded, and sex_type chooses which.
    /// </summary>
    const int ID_BattleIdleShort  = 3;
    const int ID_BattleIdleLong   = 4;
    const int ID_BattleIdleBuster = 5;
    const int ID_BattleIdleHammer = 6;
    const int ID_BattleIdleSpear  = 7;
    const int ID_BattleIdleScythe = 8;
    const int ID_BattleIdleGun    = 9;
    const int ID_BattleGuardLoop  = 10;

    // ボーン名
    const string SwordOffset = "Sword_offset";
    /// <summary>
    /// get_blade_offset uses Pole_offset for KinativeBlade, Halberd and LongMace, and Sword_offset
    /// for Sword, Mace and BrokenSword. load_callback also uses Sword_offset as the weapon's first
    /// anchor.
    /// </summary>
    const string PoleOffset = "Pole_offset";

    /// <summary>
    /// キャラ本体オブジェクト
    /// </summary>
    GameObject character_object;
    /// <summary>
    /// マネキンコントローラ
    /// </summary>
    PlayerMannequin mannequin;
    /// <summary>
    /// 影モデル
    /// </summary>
    GameObject shadow;
    /// <summary>
    /// 装備品に関するデータを扱っているクラス
    /// </summary>
    CharacterModelStructure chara_model_structure = new CharacterModelStructure();

    /// <summary>
    /// Holds the creation still in progress. It is non-null only between LoadModel and
    /// load_callback, and LoadModel or DeleteModels cancel it while it is set.
    /// </summary>
    AsyncPlayerModelCreator _model_creator;
    /// <summary>
    /// Set in load_callback when a model arrives, and cleared by LoadModel and DeleteModels.
    /// </summary>
    bool is_load_end_model;
    /// <summary>
    /// Holds the last visibility request so the load completion callbacks can apply it again once
    /// all loads end.
    /// </summary>
    bool required_model_visible;
    bool required_arms_visible;
    /// <summary>
    /// Kept across LoadModel calls that pass a null parameter. It picks the city idle motion and
    /// the fallback face and hair IDs.
    /// </summary>
    SexTypeCode sex_type;

    /// <summary>
    /// The weapon is built on this transform. It is parented under GameManager rather than under
    /// the model, so destroying the model in LoadModel leaves it in place.
    /// </summary>
    GameObjectStalker arm_target;
    ArmsController arms_controller;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MannequinController()
    {
        // Every finished looks or equipment load re-evaluates visibility, so a model kept hidden
        // while loading appears once the last load ends.
        chara_model_structure.SetOnFinishChangingLooks(new ChangeLooks(update_rendering_state_looks));
        chara_model_structure.SetOnFinishChangingAvatar(new ChangeAvatar(update_rendering_state_avatar));
        chara_model_structure.SetAsignedLayer(Layer.Type.Player_Equip_Lighting);
    }

    /// <summary>
    /// キャラクターモデルが存在しているか
    /// </summary>
    public bool isExistModel{
        get{
            return (null != character_object);
        }
    }

    /// <summary>
    /// キャラ本体の座標を返す
    /// </summary>
    public Vector3 position{
        get{
            // Returns the origin when no model exists, so callers can't tell an absent model from
            // one standing at the origin.
            return (null != character_object) ? character_object.transform.position : Vector3.zero;
        }
    }

    /// <summary>
    /// 影モデルが存在しているか
    /// </summary>
    public bool isExistShadow{
        get{
            return (null != shadow);
        }
    }

    /// <summary>
    /// Reports full readiness: the model has arrived, its motions are loaded, the structure can be
    /// visible, and neither an equipment nor a looks load is pending. is_load_end_model is tested
    /// first, so mannequin is read only after load_callback has set it.
    /// </summary>
    public bool isLoadEnd{
        get{
            return is_load_end_model
                && mannequin.isFinishLoadAnimation
                && chara_model_structure.canBeVisible
                && !chara_model_structure.isLoadAvaterEquip
                && !chara_model_structure.isLoadAvaterLooks;
        }
    }

    /// <summary>
    /// True while either avatar load is still pending, which is the inverse of the last two
    /// isLoadEnd terms.
    /// </summary>
    public bool isLoadModelStructure{
        get{
            return (chara_model_structure.isLoadAvaterLooks || chara_model_structure.isLoadAvaterEquip);
        }
    }

    /// <summary>
    /// キャラモデルのロード
    /// </summary>
    /// <param name="_looks_param">見た目パラメータ</param>
    public void LoadModel(Geo.Common.Packet.Utility.PlayerLooksPacketParameter _looks_param)
    {
        // すでにロード済みならクリアする
        if( _model_creator != null ) {
            // Cancelling here keeps at most one creation pending, so _model_creator always refers
            // to the latest request.
            _model_creator.Cancel();
            _model_creator = null;
        }
        if( null != character_object ) {
            // The old model is destroyed and mannequin cleared, so SetVisible and GetBonePosition
            // treat the controller as unloaded until load_callback runs.
            UnityEngine.Object.Destroy(character_object);
            character_object = null;
            mannequin = null;
        }

        if( _looks_param != null ) {
            // With a null parameter, sex_type keeps its previous value.
            sex_type = _looks_param.SexType;
        }

        // ロードする
        is_load_end_model = false;
        // The model has no field object, so an invalid ID is passed, and load_callback ignores its
        // second argument.
        _model_creator = AsyncPlayerModelCreator.Create( _looks_param, FieldObjectId.InvalidFieldObjectId, load_callback);
    }

    void load_callback( GameObject _load_obj, FieldObjectId _no_mean )
    {
        // Cleared first because the creation has finished, so a later LoadModel or DeleteModels
        // has nothing to cancel.
        _model_creator = null;
        // A failed creation leaves is_load_end_model false, so isLoadEnd stays false.
        if(null == _load_obj)
            return;

        character_object = _load_obj;
        is_load_end_model = true;

        mannequin = new PlayerMannequin( character_object.transform );

        // モーション(とそのボーン)をロードし使用できるようにする
        AnimationNamesPair[] names = get_need_motion_names();
        // Names and IDs are built in the same order, nine of each, so index i of one matches index
        // i of the other. For a non-male sex_type, index 0 holds STOP_Idle_City_F with ID 2.
        int[] ids = get_need_motion_ids();
        mannequin.LoadResource( ids, names, "Animation/Pc/" );

        // モデル構造体初期化
        Transform[] bones = mannequin.GetBonesArray();
        Transform mesh_root = mannequin.meshRoot;

        // マネキンにも装備セットを流用
        CharaParam chara_param = null;
        // Character parameters are optional. Without a CharaParamManager the model gets the
        // fallback face and hair, no equipment and no colours.
        if( SingletonDeletableMonoBehaviour<CharaParamManager>.IsEntityInstance ) {
            chara_param = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam;
        }
        byte face_id;
        byte hair_id;
        if( chara_param != null ) {
            face_id = chara_param.GetAvatarLooksId( LooksParameterType.Face );
            hair_id = chara_param.GetAvatarLooksId( LooksParameterType.HairStyle );
        } else {
            // Fallback values are face and hair 0 for male and 1 for any other sex_type.
            face_id = (sex_type == SexTypeCode.Male )? (byte)0:(byte)1;
            hair_id = (sex_type == SexTypeCode.Male )? (byte)0:(byte)1;
        }
        // The structure is pointed at the new skeleton and mesh root first, and the avatar,
        // equipment and colour calls below act on it.
        chara_model_structure.AttachTarget(bones, mesh_root);
        chara_model_structure.SetDefaultAvatar(face_id, hair_id);
        // This is null when no CharaParamManager exists, and then no equipment is applied.
        int[] equip_ids = get_all_equip_model_ids();
        if( equip_ids != null ) {
            chara_model_structure.ChangeAllAvatarEquip(equip_ids);
       }
        if( chara_param != null ) {
            // Colours are written into the structure, then pushed to the materials by one property
            // block update.
            chara_model_structure.SetEyeColor( chara_param.GetColor(PlayerColorCategory.EYE_COLOR) );
            chara_model_structure.SetHairColor( chara_param.GetColor(PlayerColorCategory.HAIR_COLOR) );
            chara_model_structure.SetSkinColor( chara_param.GetColor(PlayerColorCategory.SKIN_COLOR) );
            chara_model_structure.UpdateCurrentMaterialPropatyBlock();
        }

        // 武器矢 設定
        if( null == arm_target ) {
            GameObject arm_dummy_obj = new GameObject();
            arm_dummy_obj.name = "MannequinArmDummy";
            arm_dummy_obj.transform.SetParent(SingletonMonoBehaviour<GameManager>.Instance.transform);
            arm_target = arm_dummy_obj.AddComponent<GameObjectStalker>();

            Transform sword_offset = mannequin.GetBone(SwordOffset);
            arm_target.SetTarget(sword_offset);
            // The weapon starts as a short blade on the dummy. ChangeArms and SetBattleIdle change
            // its form and parts later.
            arms_controller = new ArmsController( arm_target.transform, BLADE_TYPE.Short, true, false, FieldObjectId.InvalidFieldObjectId, true, null );
            arms_controller.SetLayerType(Layer.Type.Player_Equip_Lighting);
        } else {
            arm_target.SetTarget(mannequin.GetBone(SwordOffset));
        }

        // ロード直後だと装備しているモデルの読み込みが終わっていないので
        // フラグを初期化する意味で改めて設定する
        SetVisible( true, false );
    }

    /// <summary>
    /// アームズ変更
    /// </summary>
    public void ChangeArms( 
        GameParameter.ArmsCategory _arms_category, 
        GameParameter.ArmsFormCategory _form_category, 
        int _parts_id )
    {
        // arms_controller exists only after the first load_callback, so calls made before then are
        // ignored.
        if( arms_controller == null ) {
            return;
        }
        switch( _arms_category ) {
            case GameParameter.ArmsCategory.Blade:
                // A blade change rebuilds the base for the form's blade type before swapping the
                // blade part. Gun and shield only swap their part, and other categories are
                // ignored.
                BLADE_TYPE blade_type = PlayerControllerUtilities.ArmsFormToBladeType(_form_category);
                arms_controller.SetArmsBase( blade_type, true );
                arms_controller.ChangeArmsPart( ArmsStructure.PARTS_TYPE.Blade, _parts_id );
                break;
            case GameParameter.ArmsCategory.Gun:
                arms_controller.ChangeArmsPart( ArmsStructure.PARTS_TYPE.Nozzle, _parts_id );
                break;
            case GameParameter.ArmsCategory.Shield:
                arms_controller.ChangeArmsPart( ArmsStructure.PARTS_TYPE.Shield, _parts_id );
                break;
        }
    }

    /// <summary>
    /// アバター装備変更
    /// </summary>
    /// <param name="_avatar_category">Avatar category.</param>
    /// <param name="_model_id">Model identifier.</param>
    public void ChangeAvatarEquip(GameParameter.AvatarType _avatar_category, int _model_id)
    {
        chara_model_structure.ChangeAvatarEquip( _avatar_category, _model_id );
    }

    /// <summary>
    /// アバター装備を外す
    /// </summary>
    /// <param name="_parts_type"></param>
    public void RemoveAvatarEquip(GameParameter.EquipPartsType _parts_type)
    {
        chara_model_structure.RemoveAvatarEquip(_parts_type);
    }

    /// <summary>
    /// アバター変更
    /// </summary>
    /// <param name="_avatar_type"></param>
    /// <param name="_model_id"></param>
    public void ChangeAvatarLooks(LooksAvatarType _avatar_type, byte _model_id)
    {
        chara_model_structure.ChangeAvatarLooks(_avatar_type,_model_id);
    }

    /// <summary>
    /// アバターの色を変更
    /// </summary>
    /// <param name="_color_category"></param>
    /// <param name="_color"></param>
    public void ChangeAvatarColor(PlayerColorCategory _color_category, Color _color)
    {
        switch( _color_category ) {
            case PlayerColorCategory.SKIN_COLOR:
                chara_model_structure.SetSkinColor(_color);
                break;
            case PlayerColorCategory.HAIR_COLOR:
                chara_model_structure.SetHairColor(_color);
                break;
            case PlayerColorCategory.EYE_COLOR:
                chara_model_structure.SetEyeColor(_color);
                break;
            // Only skin, hair and eye colours are handled. Any other category returns before the
            // property block update, so the materials stay unchanged.
            default:
                return;
        }
        chara_model_structure.UpdateCurrentMaterialPropatyBlock();
    }

    /// <summary>
    /// 描画状況更新
    /// </summary>
    void update_rendering_state_looks( LooksAvatarType _looks_avatar_type )
    {
        // While either load is still pending this does nothing, so with overlapping loads
        // visibility is recomputed only when the last one finishes.
        if( chara_model_structure.isLoadAvaterEquip || chara_model_structure.isLoadAvaterLooks ) {
            return;
        }

        update_rendering_state();
    }

    /// <summary>
    /// Runs the same check as update_rendering_state_looks, for finished equipment loads.
    /// </summary>
    void update_rendering_state_avatar( GameParameter.AvatarType _avatar_type )
    {
        if( chara_model_structure.isLoadAvaterEquip || chara_model_structure.isLoadAvaterLooks ) {
            return;
        }

        update_rendering_state();
    }

    void update_rendering_state()
    {
        // Applies the stored model request again but always requests the weapon hidden. A finished
        // load therefore also hides a weapon shown earlier, until SetVisible is called again with
        // true.
        SetVisible(required_model_visible,false);
    }

    /// <summary>
    /// 全ての装備モデルIDを取得
    /// </summary>
    int[] get_all_equip_model_ids()
    {
        // Returns null without a CharaParamManager, and load_callback then skips equipment.
        if(!SingletonDeletableMonoBehaviour<CharaParamManager>.IsEntityInstance) {
            return null;
        }
        int[] raw_ids = SingletonDeletableMonoBehaviour<CharaParamManager>.Instance.charaParam.GetAllEquipMasterID();
        // The result has one entry per master ID, in the same order. Entries whose item data isn't
        // found keep the default 0.
        int[] decoded_ids = new int[ raw_ids.Length ];
        for( int i = 0 ; i < raw_ids.Length ; i++ ) {
            ItemMasterData data = Singleton<ItemMasterDataManager>.Instance.Find( raw_ids[i] );
            if( data == null ) {
                continue;
            }
            int model_id = -1;
            // TryParse writes 0 when ModelID is not an integer, overwriting the -1, so such
            // entries also end as 0. A ModelID of "1203" gives 1203.
            int.TryParse( data.ModelID, out model_id );
            decoded_ids[i] = model_id;
        }
        return decoded_ids;
    }

    /// <summary>
    /// 影を描画クラスにアタッチする
    /// </summary>
    /// <param name="_shadow">_shadow.</param>
    public void AttachShadow(GameObject _shadow)
    {
        // A null shadow is ignored, and any shadow attached earlier stays attached.
        if( null == _shadow ) {
            return;
        }
        shadow = _shadow;
        // The shadow joins the model's lighting layer, sits under GameManager and starts hidden.
        // SetVisible shows it only together with the model.
        Layer.SetToGameObject( shadow, Layer.Type.Player_Equip_Lighting );
        shadow.transform.SetParent(SingletonMonoBehaviour<GameManager>.Instance.transform);
        shadow.SetActive(false);
        if( null != character_object ) {
            // Without a model, the shadow keeps its position until SetPosition moves both.
            shadow.transform.position = character_object.transform.position;
        }
    }

    /// <summary>
    /// モデル表示、非表示切り替え
    /// </summary>
    public void SetVisible( bool _is_model_visible, bool _is_arms_visible  )
    {
        required_model_visible = _is_model_visible;
        required_arms_visible = _is_arms_visible;
        // A request to show the model is honoured only once the structure allows it and the
        // motions have loaded, so it can stay hidden until a later callback calls this again.
        // A missing mannequin keeps it hidden.
        bool is_model_visible = required_model_visible && null != mannequin && chara_model_structure.canBeVisible && mannequin.isFinishLoadAnimation;
        // The weapon has no loading gate and follows the request directly.
        bool is_arms_visible = required_arms_visible;
        chara_model_structure.SetVisible( is_model_visible );
        if( null != shadow ) {
           shadow.SetActive(is_model_visible);
        }

        if( arms_controller != null ) {
            arms_controller.SetVisible( is_arms_visible );
        }
    }

    /// <summary>
    /// 特定のボーンの座標取得
    /// </summary>
    /// <param name="_bone_name">ボーン名</param>
    /// @return ボーン座標
    public Vector3 GetBonePosition( string _bone_name )
    {
        // Zero is returned both when there is no mannequin and when the bone name is unknown.
        if( mannequin == null ) {
            return Vector3.zero;
        }
        Transform target_bone = mannequin.GetBone( _bone_name );
        if( null == target_bone ) {
            return Vector3.zero;
        }
        return target_bone.transform.position;
    }

    /// <summary>
    /// キャラ、影モデルの座標をいじる
    /// </summary>
    /// <param name="_pos">座標</param>
    public void SetPosition(Vector3 _pos)
    {
        if( null != character_object) {
            character_object.transform.position = _pos;
        }
        // The shadow follows the model's position but not its rotation, because SetEularAngle
        // turns only the model.
        if( null != shadow ) {
            shadow.transform.position = _pos;
        }
    }

    /// <summary>
    /// キャラモデルの回転をいじる
    /// </summary>
    public void SetEularAngle(Vector3 _angle)
    {
        if( null != character_object) {
            character_object.transform.eulerAngles = _angle;
        }
    }

    /// <summary>
    /// 特定条件でキャラモデルを移すため、
    /// モデルオブジェクトをコピーする
    /// </summary>
    public GameObject CreateObjectClone()
    {
        // Returns null without a model. The clone is not tracked here, so DeleteModels leaves it
        // alone and the caller must destroy it.
        if( null == character_object ) {
            return null;
        }
        GameObject clone_obj = (GameObject) Object.Instantiate( character_object );

        // オブジェクトは生成してるのにコンポーネントアタッチしたままだとObjectが判定されず
        // 削除できないのでHadkにしておく
        AnimationController old_anim_ctrl = clone_obj.GetComponent<AnimationController>();
        if( null != old_anim_ctrl ) {
            // DestroyImmediate removes the component before the clone is returned, instead of at
            // the end of the frame as Destroy would.
            Object.DestroyImmediate(old_anim_ctrl);
        }

        Puppeteer old_puppet = clone_obj.GetComponent<Puppeteer>();
        if( null != old_puppet ) {
            Object.DestroyImmediate(old_puppet);
        }

        return clone_obj;
    }

    AnimationNamesPair[] get_need_motion_names()
    {
        List<AnimationNamesPair> list = new List<AnimationNamesPair>();
        list.Add( new AnimationNamesPair(
            (sex_type == SexTypeCode.Male )? CityIdleMale:CityIdleFemale ) );
        list.Add( new AnimationNamesPair(BattleIdleShort  ) );
        list.Add( new AnimationNamesPair(BattleIdleLong   ) );
        list.Add( new AnimationNamesPair(BattleIdleBuster ) );
        list.Add( new AnimationNamesPair(BattleIdleHammer ) );
        list.Add( new AnimationNamesPair(BattleIdleSpear  ) );
        list.Add( new AnimationNamesPair(BattleIdleScythe ) );
        list.Add( new AnimationNamesPair(BattleIdleGun    ) );
        list.Add( new AnimationNamesPair(BattleGuardLoop  ) );

        // プレイヤーのモーション名に差し替える
        foreach( AnimationNamesPair pair in list ) {
            // Each pair is switched to its player motion name in place before the array is built.
            pair.SetPlayerMoveName();
        }
        return list.ToArray();
    }

    int[] get_need_motion_ids()
    {
        List<int> list = new List<int>();
        list.Add( (sex_type == SexTypeCode.Male )? ID_CityIdleMale:ID_CityIdleFemale );
        list.Add( ID_BattleIdleShort  );
        list.Add( ID_BattleIdleLong   );
        list.Add( ID_BattleIdleBuster );
        list.Add( ID_BattleIdleHammer );
        list.Add( ID_BattleIdleSpear  );
        list.Add( ID_BattleIdleScythe );
        list.Add( ID_BattleIdleGun    );
        list.Add( ID_BattleGuardLoop  );
        return list.ToArray();
    }

    /// <summary>
    /// 現在ランチャーにセットされている剣のオフセットを除いて、
    /// 街中で出るモーションを設定する
    /// </summary>
    public void SetIdleMotionCity()
    {
        // Call this only after load_callback has created the mannequin, because it is used here
        // without a null check, unlike in SetBattleIdle.
        int motion_id = (sex_type == SexTypeCode.Male )? ID_CityIdleMale:ID_CityIdleFemale;
        mannequin.PlayLoopMotion( motion_id, 1.0f, 0.0f );
    }

    /// <summary>
    /// バトル待機モーション設定
    /// 整合性がとれていないときは、剣待機を返す
    /// </summary>
    /// <param name="_arms_category">アーム種別カテゴリ</param>
    public void SetBattleIdle( GameParameter.ArmsCategory _arms_category  )
    {
        if( mannequin == null ) {
            return;
        }
        int motion_id = 0;
        switch( _arms_category ) {
            case GameParameter.ArmsCategory.Blade:
                // For Halberd, the motion is ID 8 (STOP_Idle_Scythe) and the weapon dummy moves to
                // Pole_offset. An unlisted form gives ID 0 and a null offset, so the dummy stays
                // where it was.
                GameParameter.ArmsFormCategory blade_category = get_current_blade_category();
                motion_id = get_blade_category_motion_name( blade_category );

                Transform offset = get_blade_offset( blade_category );
                if( null != offset  ) {
                    arm_target.SetTarget( offset ); // ロード完了時に構造体を初期化した際と武器モデルが変わる際に呼ばれたいため
                }
                arms_controller.ChangeArmsFormDirectly( ArmsMotion.ARMS_FORM.Blade );
                break;
            case GameParameter.ArmsCategory.Gun:
                motion_id = ID_BattleIdleGun;
                arms_controller.ChangeArmsFormDirectly( ArmsMotion.ARMS_FORM.Gun );
                break;
            case GameParameter.ArmsCategory.Shield:
                motion_id = ID_BattleGuardLoop;
                arms_controller.ChangeArmsFormDirectly( ArmsMotion.ARMS_FORM.Shield );
                break;
            // Other categories return without playing a motion or changing the weapon form.
            default:
                return;
        }
        mannequin.PlayLoopMotion( motion_id, 1.0f, 0.0f );
    }

    /// <summary>
    /// 現在装備している剣種別を取ってくる
    /// </summary>
    GameParameter.ArmsFormCategory get_current_blade_category()
    {
        // Falls back to Sword when GameManager has no character parameters or the equipped blade's
        // item data isn't found. This reads GameManager's charaParam, while load_callback reads
        // CharaParamManager's.
        if( SingletonMonoBehaviour<GameManager>.Instance.charaParam == null ) {
            return GameParameter.ArmsFormCategory.Sword;
        }
        int equip_status_id = SingletonMonoBehaviour<GameManager>.Instance.charaParam.GetEquipMasterID(GameParameter.EquipPartsType.Blade);
        ItemMasterData data = Singleton<ItemMasterDataManager>.Instance.Find(equip_status_id);
        if (data == null) {
            return GameParameter.ArmsFormCategory.Sword;
        }
        return data.ArmsFormCategory;
    }

    /// <summary>
    /// 剣種別の拾得に対応するモーションを返す
    /// </summary>
    int get_blade_category_motion_name( GameParameter.ArmsFormCategory _blade )
    {
        // Maps each blade form to its idle motion ID. Unlisted forms return 0, which is not among
        // the IDs loaded by load_callback.
        switch(_blade) {
            case GameParameter.ArmsFormCategory.Sword: return ID_BattleIdleShort;
            case GameParameter.ArmsFormCategory.KinativeBlade: return ID_BattleIdleSpear;
            case GameParameter.ArmsFormCategory.BrokenSword: return ID_BattleIdleLong;
            case GameParameter.ArmsFormCategory.Halberd: return ID_BattleIdleScythe;
            case GameParameter.ArmsFormCategory.Mace: return ID_BattleIdleBuster;
            case GameParameter.ArmsFormCategory.LongMace: return ID_BattleIdleHammer;
        }
        return 0;
    }

    /// <summary>
    /// 構えている剣の種別からオフセットのトランスフォームを返す
    /// 整合性がとれないときはnullを返す
    /// </summary>
    /// <param name="_blade"></param>
    /// <returns></returns>
    Transform get_blade_offset( GameParameter.ArmsFormCategory _blade )
    {
        if( mannequin == null ) {
            return null;
        }

        // Sword, Mace and BrokenSword are held at the sword offset and the three pole forms at the
        // pole offset. Any other form gives null.
        switch(_blade) {
            case GameParameter.ArmsFormCategory.Sword:
            case GameParameter.ArmsFormCategory.Mace:
            case GameParameter.ArmsFormCategory.BrokenSword:
                return mannequin.GetBone( SwordOffset );
            case GameParameter.ArmsFormCategory.KinativeBlade:
            case GameParameter.ArmsFormCategory.Halberd:
            case GameParameter.ArmsFormCategory.LongMace:
                return mannequin.GetBone( PoleOffset );
        }
        return null;
    }

    /// <summary>
    /// 所持しているモデルを削除する
    /// </summary>
    public void DeleteModels()
    {
        if( chara_model_structure != null ) {
            // Equipment resources are released first. Then any pending creation is cancelled, and
            // the model, shadow, weapon and weapon dummy are destroyed.
            chara_model_structure.ReleaseAvatarEquipResources();
        }

        if( _model_creator != null ) {
            _model_creator.Cancel();
            _model_creator = null;
        }
        // Clearing this makes isLoadEnd false without reading mannequin.
        is_load_end_model = false;
        if( null != character_object ) {
            mannequin = null;
            Object.Destroy(character_object);
        }
        if( null != shadow ) {
            Object.Destroy(shadow);
        }

        if( arms_controller != null ) {
            // ChangeArms and SetVisible skip the weapon while arms_controller is null.
            arms_controller.Destroy();
            arms_controller = null;
        }
        if( null != arm_target ) {
            Object.Destroy( arm_target.gameObject );
        }
    }
}
