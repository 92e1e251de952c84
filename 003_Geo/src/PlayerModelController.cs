/*
 * Wraps a CharacterModelStructure for one player and links it to the PlayerController and the arms
 * controller. AttachTarget finds the bone root and mesh root under a given model transform, builds
 * a name-to-bone dictionary, and hands the bones and meshes to the structure, using either the APC
 * or the standard attach method. Most other public methods forward straight to the structure. When
 * the structure reports a finished looks or avatar change, one shared handler calls
 * ResetAreaShadow and reapplies visibility. RegisterPlayerControlelr must run before SetReferences
 * and ChangeArms, and AttachTarget must run before GetBone can return a bone.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.GameParameter;

/// <summary>
/// プレイヤーのモデル操作を管理クラス
/// </summary>
public class PlayerModelController: IPlayerModelController, IPlayerOperationUnit{
    /// <summary>
    /// プレイヤーオブジェクトのボーンのルートパス
    /// </summary>
    const string PATH_ROOT_BONE		= "Chara/CHARA_OFFSET";

    /// <summary>
    /// APCモデルのルートパス
    /// </summary>
    const string PATH_ROOT_CHARA = "Chara";

    /// <summary>
    /// プレイヤーオブジェクトのメッシュのルートパス
    /// </summary>
    const string PathMeshesRoot = "Chara/mesh_Root/";

    /// <summary>
    /// プレイヤーのコントローラー 外部アクセスはRegisterPlayerControlelr()
    /// </summary>
	private PlayerController player_controller;

    /// <summary>
    /// プレイヤーの武器の操作クラス
    /// </summary>
    private IArmsController arms_controller;

    /// <summary>
    /// キャラクターのモデル構造
    /// </summary>
    private CharacterModelStructure chara_model_structure;

    /// <summary>
    /// プレイヤーオブジェクトのボーンのルート 
    /// </summary>
    Transform bones_root;

    /// <summary>
    /// プレイヤーオブジェクトのボーン本体　ボーン名がキー　
    /// </summary>
	Dictionary<string, Transform> bones_dictionary;



    //----------------------------------------------

    /// <summary>
    /// モデル制御基底クラス
    /// </summary>
    public PlayerModelController()
    {
        // キャラクターモデルクラスのインスタンス化
        chara_model_structure = new CharacterModelStructure();
        // Both completion callbacks are registered here, before any change can be requested, and
        // both end in the same callback_finish_changing. The looks or avatar type they receive is
        // not used.
        chara_model_structure.SetOnFinishChangingLooks(callback_finish_changing_looks);
        chara_model_structure.SetOnFinishChangingAvatar(callback_finish_changing_avatar);
    }

    //----------------------------------------------
    // IPlayerOperationUnit 継承
    //----------------------------------------------

    /// <summary>
    /// 操作ユニットの種類
    /// </summary>
    public OperationUnitType OperationUnitType
    {
        get { return OperationUnitType.PlayerModelController; }
    }

    /// <summary>
    /// 外部オブジェクトへの公開の可否
    /// </summary>
    public bool IsPublic
    {
        get { return true; }
    }

    /// <summary>
    /// 操作権を獲得後、他クラスへの参照etc。初期化処理
    /// </summary>
    public void SetReferences()
    {
        // 武器クラスへの参照
        arms_controller = player_controller.GetOperationUnit<IArmsController>(OperationUnitType.ArmsController);
    }



    //------------------------------------------------------------------------------
    /// <summary>
    /// プレイヤーオブジェクトのルート
    /// </summary>
    public GameObject modelRoot { get; private set; }

    //------------------------------------------------------------------------------
    // パブリックメソッド
    //------------------------------------------------------------------------------
    //
    // detail:コンポーネントの初期化・登録・参照など
    //------------------------------------------------------------------------------
    /// <summary>
    /// プレイヤーコントローラーの登録
    /// </summary>
    /// <param name="_player_controller"></param>
    public void RegisterPlayerControlelr(PlayerController _player_controller)
    {
        // SetReferences needs this reference to pull the arms controller, and ChangeArms uses it
        // too. Completion callbacks that arrive while it is still null return without doing
        // anything.
        player_controller = _player_controller;
    }

    /// <summary>
    /// イルミナ等の見た目データ変更の更新後のコールバック
    /// </summary>
    /// <param name="_looks_avatar_type"></param>
    private void callback_finish_changing_looks(LooksAvatarType _looks_avatar_type)
    {
        callback_finish_changing();
    }

    /// <summary>
    /// アバター変更後のコールバック
    /// </summary>
    /// <param name="_avatar_type"></param>
    private void callback_finish_changing_avatar(AvatarType _avatar_type)
    {
        callback_finish_changing();
    }

    /// <summary>
    /// 見た目・アバター変更の完了・後処理
    /// </summary>
    private void callback_finish_changing()
    {
        // プレイヤーコントローラーが見つからない
        if (player_controller == null)
        {
            return;
        }

        // 足元の影をリセットする
        player_controller.ResetAreaShadow();
 
        // 可視範囲の判定(自身)
        bool is_visible = chara_model_structure.canBeVisible;
        // Visibility comes from the structure's canBeVisible. If the static IsVisibleMySelf check
        // passes, or this is the local player, the value goes straight to SetVisible. Only remote
        // players fall through to FieldPlayerManager, which is asked by FieldObjectId to
        // re-evaluate visibility.
        if (PlayerController.IsVisibleMySelf())
        {
            player_controller.SetVisible(is_visible);
            return;
        }

        // 可視範囲の判定(他プレイヤー)
        if (player_controller.isOwnPlayer)
        {
            // ローカルプレイヤーは実行元に反映要求
            player_controller.SetVisible(is_visible);
            return;
        }
        
        // 各マネージャーに見た目・アバターの変更を通知
        FieldPlayerManager.Instance.CallCharacterModelReVisible(player_controller.FieldObjectId);
    }

    /// <summary>
    /// アバター装備情報のリソース開放
    /// </summary>
    public void ReleaseAvatarEquipResources()
    {            
        // Destroy makes the same release call after destroying the model root.
        chara_model_structure.ReleaseAvatarEquipResources();
    }

    /// <summary>
    /// プレイヤーのモデルデータに"かぶせる"ものを指定
    /// </summary>
    /// <param name="_target_root">かぶせるルートオブジェクト</param>
    public 	void AttachTarget(Transform _target_root, bool isApcModel)
	{
		// モデルのルート情報を取得
		modelRoot = _target_root.gameObject;

        // ボーン構造の元を取得 ボーンツリーのトップはCHARA_OFFSETで確認 
        bones_root = _target_root.FindChild(PATH_ROOT_BONE);

        // ボーンの辞書を作成
        bones_dictionary = PlayerControllerUtilities.GenerateBonesDictionary(bones_root);

		// Bones are always searched under Chara/CHARA_OFFSET, but the mesh root differs: APC
		// models use Chara itself, other models use Chara/mesh_Root/. The same isApcModel flag
		// picks the structure's attach method below, so the path and the method always match.
		string	BaseMeshPath = (isApcModel) ? PATH_ROOT_CHARA : PathMeshesRoot;

        // キャラクターのメッシュルート情報を取得
        Transform mesh_root = _target_root.FindChild(BaseMeshPath);

        // ボーンのTransformを配列化
        Transform[] arrayBones = new Transform[bones_dictionary.Values.Count];

        // The array is sized from the dictionary, so it holds one Transform per bone name, in the
        // dictionary's enumeration order. The structure receives this array, not the dictionary.
        bones_dictionary.Values.CopyTo(arrayBones, 0);

		if (isApcModel) {
			chara_model_structure.AttachTargetAPC (arrayBones, mesh_root);
		} else {
			chara_model_structure.AttachTarget(arrayBones, mesh_root);			
		}
    }

    /// <summary>
    /// モデルの表示状態を設定
    /// </summary>
    /// <param name="_state"></param>
    public  void SetVisible(bool _state)
    {
        chara_model_structure.SetVisible(_state);
	}

    /// <summary>
    /// プレイヤーモデルのLayerを指定する
    /// </summary>
    /// <param name="_layer_type"></param>
    public void SetAsignedLayer(Layer.Type _layer_type)
    {
        chara_model_structure.SetAsignedLayer(_layer_type);
    }

	
	/// <summary>
	/// プレイヤーのモデルデータから"かぶせる"ものを取り外す
	/// </summary>
	public void RemoveAvatarEquip(EquipPartsType _parts_type)
    {
        chara_model_structure.RemoveAvatarEquip(_parts_type);
	}
	
    /// <summary>
    /// アバター情報をデフォルトにセットする(顔、髪型のみ)
    /// </summary>
    /// <param name="_face_id"></param>
    /// <param name="_hair_id"></param>
    public void SetDefaultAvatar(byte _face_id, byte _hair_id)
    {
        chara_model_structure.SetDefaultAvatar(_face_id, _hair_id);
    }

    /// <summary>
    /// アバターのパーツを変える
    /// </summary>
    /// <param name="_avatar_category"></param>
    /// <param name="_model_id"></param>
	public	void ChangeAvatarEquip(AvatarType _avatar_category, int _model_id)
	{
        chara_model_structure.ChangeAvatarEquip(_avatar_category, _model_id);
	}


	/// <summary>
	/// スキン色をセット
	/// </summary>
	/// <param name="_color"></param>
	public void SetSkinColor(Color _color)
	{
		chara_model_structure.SetSkinColor(_color);
	}
	
	/// <summary>
	/// 髪の色をセット
	/// </summary>
	/// <param name="_color"></param>
	public void SetHairColor(Color _color)
	{
		chara_model_structure.SetHairColor(_color);
	}

    /// <summary>
    /// 目の色をセット
    /// </summary>
    /// <param name="_color">目の色</param>
    public void SetEyeColor(Color _color)
    {
        chara_model_structure.SetEyeColor(_color);
    }
    
	/// <summary>
	/// アバターカラー情報をセット
	/// </summary>
    public void AttachAvatarColor()
    {
        // The three color setters above only hand values to the structure, and none of them calls
        // AttachMaterialPropertyBlock, so this step is a separate call from setting the colors.
        chara_model_structure.AttachMaterialPropertyBlock();
    }


    //----------------------------------------------------
    // 武器系
    //----------------------------------------------------

	/// <summary>
	/// プレイヤーの指定ボーンのTransformを取得
	/// </summary>
	/// <param name="_bone_name"></param>
	/// <returns></returns>
	public Transform GetBone(string _bone_name)
	{
		// Returns null both before AttachTarget has built the dictionary and for a name that is
		// not in it. Callers must check for null rather than expect an exception.
		if (bones_dictionary != null && bones_dictionary.ContainsKey(_bone_name))
		{
			return bones_dictionary[_bone_name];
		}
		return null;
	}
	
	/// <summary>
	/// プレイヤーの全ボーン情報が格納されたディクショナリを取得
	/// </summary>
	/// <returns></returns>
	public Dictionary<string, Transform> GetBonesDictionary()
	{
		// Hands out the field itself, so a caller's changes also affect GetBone. It is null until
		// AttachTarget runs.
		return bones_dictionary;
	}

    /// <summary>
    /// 武器変更共通
    /// </summary>
    /// <param name="_arms_category"></param>
    /// <param name="_form_category"></param>
    /// <param name="_model_id"></param>
    public void ChangeArms(ArmsCategory _arms_category, ArmsFormCategory _form_category, int _model_id)
	{
        // arms_controller is filled in SetReferences. Until then ChangeArms does nothing at all,
        // not even the weapon type update on the player controller.
        if (arms_controller == null)
        {
            return;
        }

        // Categories other than Blade, Gun and Shield fall through the switch with no change.
        switch (_arms_category)
        {
            case ArmsCategory.Blade:
                {
                    // Blade order: derive the blade type from the form, record it on the player
                    // controller, rebuild the arms base, attach it to armsOffset, then swap the
                    // Blade part, so the part lands on the newly built base.
                    BLADE_TYPE blade_type = PlayerControllerUtilities.ArmsFormToBladeType(_form_category);
                    player_controller.ChangeBladeType(blade_type);
                    // Dynamic loading is allowed only for the own player or another player; any
                    // other kind of player controller passes false.
                    bool is_available_dynamic_load = player_controller.isOwnPlayer || player_controller.isOtherPlayer;
                    arms_controller.SetArmsBase(blade_type, is_available_dynamic_load);

                    Transform offset = player_controller.armsOffset;
                    arms_controller.SetArmsTransform(offset);
                    arms_controller.ChangeArmsPart(ArmsStructure.PARTS_TYPE.Blade, _model_id);

                    // ストリーム
                    int id = PlayerTimelineSelector.GetBladeDefaultID(blade_type);
                    // The default effect ID is the timeline base ID for the blade type; for
                    // BLADE_TYPE.Long that is 13 × 10000000 = 130000000.
                    player_controller.SetDefaultEffects(id);
                    break;
                }
            case ArmsCategory.Gun:
                {
                    // Guns skip SetArmsBase and SetArmsTransform: only the type is recorded and
                    // the Nozzle part swapped. For GUN_TYPE.Sniper the default effect ID is 31 ×
                    // 10000000 = 310000000.
                    GUN_TYPE gun_type = PlayerControllerUtilities.ArmsFormToGunType(_form_category);
                    player_controller.ChangeGunType(gun_type);

                    // ここからパーツを動的に変更
                    arms_controller.ChangeArmsPart(ArmsStructure.PARTS_TYPE.Nozzle, _model_id);

                    // ストリーム
                    int id = PlayerTimelineSelector.GetGunDefaultID(gun_type);
                    player_controller.SetDefaultEffects(id);
                    break;
                }
            case ArmsCategory.Shield:
                {
                    // Shields change only the type and the Shield part and leave default effects
                    // untouched. PlayerStamina reads player_controller.shieldType to scale stamina
                    // use and recovery.
                    SHIELD_TYPE shield_type = PlayerControllerUtilities.ArmsFormToShieldType(_form_category);
                    player_controller.ChangeShieldType(shield_type);
                    arms_controller.ChangeArmsPart(ArmsStructure.PARTS_TYPE.Shield, _model_id);
                    break;
                }
        }
    }

    /// <summary>
    /// Destroys the model root GameObject stored by AttachTarget, then releases the avatar
    /// equipment resources held by the structure.
    /// </summary>
    public void Destroy()
    {
        //破棄
        GameObject.Destroy(modelRoot);

        chara_model_structure.ReleaseAvatarEquipResources();
    }
}
