/*
 * Runs the gacha result presentation: it preloads a background effect, one bone rig each for a
 * male and a female character, and three sound effects, then loads one model per distinct item
 * model ID and shows the won items one at a time under two dedicated cameras. The code needs Load
 * and CreateCamera first, with IsEndLoad true, and then LoadItemModels before Begin, because
 * Begin, init_models and set_show_item use the cameras, the character controllers and the item IDs
 * directly. Each tap on GashaResultDetail advances to the next item, and after the last item or a
 * skip the result list is shown through GashaMenuRoot. Closing that list calls End, which restores
 * the canvas, destroys the item models, stops the fanfare and fires the finish callback. The
 * nested GashaResultModelController owns one instantiated item model and its resource holder, and
 * GashaCameraData holds one camera pose.
 */
using UnityEngine;
using Geo.Common.GameParameter;
using System.Collections.Generic;

/// <summary>
/// ガシャ結果クラス
/// </summary>
public class GashaResult : IWindow
{
    /// <summary>
    /// カメラの構造体
    /// </summary>
    public class GashaCameraData
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_position">座標</param>
        /// <param name="_rotation">回転</param>
        public GashaCameraData(Vector3 _position, Vector3 _rotation)
        {
            // Position is a world position and Rotation holds Euler angles in degrees, which
            // set_position_and_rotation_camera_3d_near converts with Quaternion.Euler.
            Position = _position;
            Rotation = _rotation;
        }

        /// <summary>
        /// 座標
        /// </summary>
        public Vector3 Position
        {
            get;
            private set;
        }

        /// <summary>
        /// 回転
        /// </summary>
        public Vector3 Rotation
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// ガシャ画像モデルコントローラクラス
    /// </summary>
    public class GashaResultModelController
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GashaResultModelController()
        {
            // IsSetGameObject turns true only when SetModel succeeds, and IsEndLoadAllItemModel
            // waits for every controller in dict_models to reach that state.
            IsSetGameObject = false;
        }

        /// <summary>
        /// アイテムのモデル
        /// </summary>
        public GameObject Model
        {
            get;
            private set;
        }

        /// <summary>
        /// ゲームオブジェクトがセットされているか
        /// </summary>
        public bool IsSetGameObject
        {
            get;
            private set;
        }

        /// <summary>
        /// ロードオブジェクト
        /// </summary>
        public ResourceHolder LoadResource
        {
            get;
            private set;
        }

        /// <summary>
        /// モデルセット
        /// </summary>
        /// <param name="_load_object">ロードオブジェクト</param>
        public bool SetModel(ResourceHolder _load_object)
        {
            // When the holder yields no prefab this returns false without storing the holder, so
            // IsSetGameObject stays false and this entry never counts as loaded.
            GameObject prefab = ResourceHolder.GetResource<GameObject>(_load_object);
            if (prefab == null)
            {
                return false;
            }

            // The holder is kept instead of disposed here, because Unload disposes it when the
            // result ends.
            LoadResource = _load_object;

            var instance = GameObject.Instantiate(prefab) as GameObject;

            // The loaded instance gets a ModelPositionController, which is given the empty Model
            // object through SetParent. The rotation controller sits on Model, so
            // show_simple_model re-initialises the controller on Model rather than the one on the
            // instance.
            ModelPositionController pos_cotroller = instance.AddComponent<ModelPositionController>();

            Model = new GameObject();
            Model.AddComponent<ModelRotationController>();
            pos_cotroller.SetParent(Model);

            // Model starts at the world origin, where the Default camera pose looks, and stays
            // inactive until show_simple_model activates it.
            Model.transform.position = new Vector3(0,0,0);

            Model.SetActive(false);
            IsSetGameObject = true;
            return true;
        }

        /// <summary>
        /// アイテムのモデル消去
        /// </summary>
        public void Destroy()
        {
            // Only the Model object is destroyed and the reference cleared, so a second call does
            // nothing; the holder is released separately by Unload, and
            // destroy_gasha_result_model_controller calls Destroy and then Unload.
            if (Model != null)
            {
                GameObject.Destroy(Model);
                Model = null;
            }
        }

        /// <summary>
        /// ガシャ結果モデルのアンロード処理
        /// </summary>
        public void Unload()
        {
            if(LoadResource != null)
            {
                // Dispose is called repeatedly until the holder reports IsDisposed, so the holder
                // ends disposed however many calls that takes. LoadResource is not cleared, so a
                // later call finds it disposed and skips the loop.
                while (LoadResource.IsDisposed == false)
                {
                    LoadResource.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// 3d視点カメラ(近)の名称
    /// </summary>
    private const string CAMERA_3D_NEAR_NAME = "Camera3dNear";

    /// <summary>
    /// 3d視点カメラ(近)のクリッピング(前方)
    /// </summary>
    private const float CAMERA_3D_NEAR_CLIPPING_PLANES_NEAR = 10.0f;

    /// <summary>
    /// 3d視点カメラ(近)のクリッピング(後方)
    /// </summary>
    private const float CAMERA_3D_NEAR_CLIPPING_PLANES_FAR = 1000.0f;

    /// <summary>
    /// 3d視点カメラ(近)の深度
    /// </summary>
    private const float CAMERA_3D_NEAR_DEPTH = 20.0f;

    /// <summary>
    /// 3d視点カメラ(遠)の名称
    /// </summary>
    private const string CAMERA_3D_FAR_NAME = "Camera3dFar";

    /// <summary>
    /// 3d視点カメラ(遠)のクリッピング(前方)
    /// </summary>
    private const float CAMERA_3D_FAR_CLIPPING_PLANES_NEAR = 10.0f;

    /// <summary>
    /// 3d視点カメラ(遠)のクリッピング(後方)
    /// </summary>
    private const float CAMERA_3D_FAR_CLIPPING_PLANES_FAR = 1000.0f;

    /// <summary>
    /// 3d視点カメラ(遠)の深度
    /// </summary>
    private const float CAMERA_3D_FAR_DEPTH = 10.0f;

    /// <summary>
    /// 背景エフェクト参照パス
    /// </summary>
    private const string PATH_BACK_GROUND_EFFECT = "Effect/Effects/ui/ef_ui_GashaReslutBG";

    /// <summary>
    /// キャラクターボーン参照パス
    /// </summary>
    private const string PATH_CHARACTER_BONE = "Character/PC/Bone/Prefabs/Pc_Bone_Gasha";

    /// <summary>
    /// 調整不可の装備用の顔コード(男)
    /// </summary>
    private const byte DEFAULT_MODEL_ID_FACE_M = 0;

    /// <summary>
    /// 調整不可の装備用の髪コード(男)
    /// </summary>
    private const byte DEFAULT_MODEL_ID_HAIR_M = 0;

    /// <summary>
    /// 調整不可の装備用の頭コード(男)
    /// </summary>
    private const int DEFAULT_MODEL_ID_HEAD_M = 0;

    /// <summary>
    /// 調整不可の装備用の服コード(男)
    /// </summary>
    private const int DEFAULT_MODEL_ID_TOPS_M = 702199901;

    /// <summary>
    /// 調整不可の装備用のパンツコード(男)
    /// </summary>
    private const int DEFAULT_MODEL_ID_BOTTOMS_M = 703199901;

    /// <summary>
    /// モーションコード(男)
    /// </summary>
    private const int DEFAULT_MOTION_INDEX_M = 0;

    /// <summary>
    /// 調整不可の装備用の髪コード(女)
    /// </summary>
    private const byte DEFAULT_MODEL_ID_HAIR_F = 1;

    /// <summary>
    /// 調整不可の装備用の顔コード(女)
    /// </summary>
    private const byte DEFAULT_MODEL_ID_FACE_F = 1;

    /// <summary>
    /// 調整不可の装備用の頭コード(女)
    /// </summary>
    private const int DEFAULT_MODEL_ID_HEAD_F = 0;

    /// <summary>
    /// 調整不可の装備用の服コード(女)
    /// </summary>
    private const int DEFAULT_MODEL_ID_TOPS_F = 702299901;

    /// <summary>
    /// 調整不可の装備用のパンツコード(女)
    /// </summary>
    private const int DEFAULT_MODEL_ID_BOTTOMS_F = 703299901;

    /// <summary>
    /// モーションコード(女)
    /// </summary>
    private const int DEFAULT_MOTION_INDEX_F = 1;

    /// <summary>
    /// 汎用アイテム参照パス
    /// </summary>
    private const string PATH_GENERAL_ITEM_OBJECT = "Obj/Obj_009/Obj_009";

    /// <summary>
    /// ガシャ演出星3以下用SE
    /// </summary>
    private const int GASHA_RESULT_SE_FANFARE_RARITY_LOW = 100025;

    /// <summary>
    /// ガシャ演出星4以上用SE
    /// </summary>
    private const int GASHA_RESULT_SE_FANFARE_RARITY_HIGH = 100028;

    /// <summary>
    /// ガシャ演出の閉じるボタン用SE
    /// </summary>
    private const int GASHA_RESULT_SE_CLOSE = 100026;

    /// <summary>
    /// 3d視点カメラ(近)
    /// </summary>
    private Camera camera_3d_near;

    /// <summary>
    /// 3d視点カメラ(遠)
    /// </summary>
    private Camera camera_3d_far;

    /// <summary>
    /// 背景エフェクト
    /// </summary>
    private GameObject back_ground_effect;

    /// <summary>
    /// 背景エフェクトがロード済みかどうか
    /// </summary>
    private bool is_end_load_back_ground_effect;

    /// <summary>
    /// キャラクターボーンがロード済みかどうか
    /// </summary>
    private bool is_end_load_character_bone;

    /// <summary>
    /// キャラクターモデル(男)
    /// </summary>
    private CharacterModelController character_model_controller_m;

    /// <summary>
    /// キャラクターモデル(女)
    /// </summary>
    private CharacterModelController character_model_controller_f;

    /// <summary>
    /// キャラクターボーン(男)キャラクターオブジェクト親
    /// </summary>
    private GameObject character_bone_m;

    /// <summary>
    /// キャラクターボーン(女)キャラクターオブジェクト親
    /// </summary>
    private GameObject character_bone_f;

    /// <summary>
    /// ガシャ演出したアイテムのアイテムID
    /// </summary>
    private int[] item_ids;

    /// <summary>
    /// 現在見ているアイテムID配列の添字
    /// </summary>
    private int current_item_id_index;

    /// <summary>
    /// ガシャ演出で流すアイテムのモデル表示制御
    /// </summary>
    private System.Collections.Generic.Dictionary<int, GashaResultModelController> dict_models;

    /// <summary>
    /// ガシャ演出で流す全てのアイテムのモデルがロードされているかどうか
    /// </summary>
    private bool is_end_load_item_models;

    /// <summary>
    /// ガシャ演出で表示しているアイテムのモデル表示制御
    /// </summary>
    private GashaResultModelController current_model;

    /// <summary>
    /// カメラ向きデータディクショナリー
    /// </summary>
    private Dictionary<GashaCameraDataType, GashaCameraData> dict_camera_positions;

    /// <summary>
    /// 演出終了delegate
    /// </summary>
    private System.Action on_finish_gasha_result;

    /// <summary>
    /// ガシャ画面全体の制御が行われているGashaMenuRoot
    /// </summary>
    private GashaMenuRoot gasha_menu_root;

    /// <summary>
    /// スキップ中か
    /// </summary>
    private bool is_skip;

    /// <summary>
    /// ファンファーレSE(星4以上)
    /// </summary>
    private SePlayOperation se_fanfare_rarity_high;

    /// <summary>
    /// ファンファーレSE(星3以下)
    /// </summary>
    private SePlayOperation se_fanfare_rarity_low;

    /// <summary>
    /// ガシャ結果クラスのコンストラクタ
    /// </summary>
    /// <param name="_gasha_menu_root">ガシャ配置画面全体で制御をしているクラス</param>
    public GashaResult(GashaMenuRoot _gasha_menu_root)
    {
        // Only state is prepared here; nothing is loaded or created until Load, LoadItemModels and
        // CreateCamera run.
        gasha_menu_root = _gasha_menu_root;

        is_end_load_back_ground_effect = false;
        is_end_load_character_bone = false;
        back_ground_effect = null;
        character_bone_m = null;
        character_bone_f = null;
        dict_models = new Dictionary<int, GashaResultModelController>();

        dict_camera_positions = new Dictionary<GashaCameraDataType, GashaCameraData>();

        // Each pose is a near-camera position plus Euler angles. For Default, the camera at height
        // 100 and distance 200 drops 100 over 200 units, a slope of 0.5, which matches tan(26.6°)
        // ≈ 0.5, so with yaw 180 it looks down at the origin where the models stand. The head pose
        // uses pitch 355, five degrees upward, and the bottoms pose sits lower and farther back.
        dict_camera_positions.Add(
            GashaCameraDataType.Default,
            new GashaCameraData(new Vector3(0.0f, 100.0f, 200.0f), new Vector3(26.6f, 180.0f, 0.0f))
        );
        dict_camera_positions.Add(
            GashaCameraDataType.AvatarHead,
            new GashaCameraData(new Vector3(0.0f, 150.0f, 93.3f), new Vector3(355.0f, 180.0f, 0.0f))
        );
        dict_camera_positions.Add(
            GashaCameraDataType.AvatarTops,
            new GashaCameraData(new Vector3(0.0f, 134.1f, 111.7f), new Vector3(5.0f, 180.0f, 0.0f))
        );
        dict_camera_positions.Add(
            GashaCameraDataType.AvatarBottoms,
            new GashaCameraData(new Vector3(0.0f, 63.0f, 191.0f), new Vector3(6.1f, 180.0f, 0.0f))
        );
    }

    /// <summary>
    /// ガシャ結果演出中かどうか
    /// </summary>
    public bool IsPlayingGashaResult
    {
        get;
        private set;
    }

    /// <summary>
    /// 画面コントロール有効
    /// </summary>
    public bool IsEnableControll
    {
        get;
        private set;
    }

    /// <summary>
    /// 優先度取得
    /// </summary>
    public WindowPriority Priority
    {
        get { return WindowPriority.GashaResult; }
    }

    /// <summary>
    /// 破棄前処理
    /// </summary>
    public void PreDelete()
    {
        // Unloads the three sound effects, destroys both cameras and releases the character
        // controllers' resources; the item models are not touched here, since End destroys them.
        unload_se();
        delete_camera();
        release_resources();
    }

    /// <summary>
    /// ロードが終了しているか
    /// </summary>
    /// <returns>終了しているかどうか</returns>
    public bool IsEndLoad()
    {
        // Checks the background effect, then the bone rig, then the sounds. Each load flag turns
        // true only inside its load callback when a prefab was found, so a missing prefab keeps
        // this returning false.
        if (is_end_load_back_ground_effect == false)
        {
            return false;
        }
        else if (is_end_load_character_bone == false)
        {
            return false;
        }
        else if (is_end_load_se() == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// アイテムモデルロードが終了しているか
    /// </summary>
    /// <returns>終了しているかどうか</returns>
    public bool IsEndLoadItemModels()
    {
        // Mirrors is_end_load_item_models, which on_load_back_item_models recomputes after each
        // successful SetModel and destroy_gasha_result_model_controller resets.
        if(is_end_load_item_models == false)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// ロード
    /// </summary>
    public void Load()
    {
        // All three loads run asynchronously; IsEndLoad reports when every one has finished.
        load_back_ground_effect();
        load_character_bone();
        load_se();
    }

    /// <summary>
    /// アイテムモデルのロード
    /// </summary>
    /// <param name="_item_ids">ガシャ演出で表示するアイテムのアイテムID</param>
    public void LoadItemModels(int[] _item_ids)
    {
        // The ID array is kept because Begin, show_next_item and end_detail read it later.
        item_ids = _item_ids;
        load_item_models(item_ids);
    }

    /// <summary>
    /// SEのロードが終了しているかどうか
    /// </summary>
    /// <returns>終了しているかどうか</returns>
    private bool is_end_load_se()
    {
        // All three effects must be loaded; any single one missing makes this false.
        if (SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE, GASHA_RESULT_SE_FANFARE_RARITY_HIGH) == false ||
            SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE, GASHA_RESULT_SE_FANFARE_RARITY_LOW) == false ||
            SingletonMonoBehaviour<SoundManager>.Instance.IsLoaded(SoundManager.SoundType.SE, GASHA_RESULT_SE_CLOSE) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// SEのロード
    /// </summary>
    private void load_se()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, GASHA_RESULT_SE_FANFARE_RARITY_HIGH);
        SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, GASHA_RESULT_SE_FANFARE_RARITY_LOW);
        SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, GASHA_RESULT_SE_CLOSE);
    }

    /// <summary>
    /// SEの破棄
    /// </summary>
    private void unload_se()
    {
        // Counterpart of load_se for the same three IDs, called from PreDelete.
        SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(GASHA_RESULT_SE_FANFARE_RARITY_HIGH);
        SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(GASHA_RESULT_SE_FANFARE_RARITY_LOW);
        SingletonMonoBehaviour<SoundManager>.Instance.UnloadSe(GASHA_RESULT_SE_CLOSE);
    }

    /// <summary>
    /// カメラの作成
    /// </summary>
    public void CreateCamera()
    {
        // カメラの生成
        create_camera_3d_near();
        // Creation order does not affect drawing; each camera's depth value decides which one
        // renders on top.
        create_camera_3d_far();

    }

    /// <summary>
    /// Public counterpart of CreateCamera, also called from PreDelete. Each helper returns early on
    /// a null camera, so a second call does nothing more.
    /// </summary>
    public void delete_camera()
    {
        // カメラの破棄
        delete_camera_3d_near();
        delete_camera_3d_far();
    }

    /// <summary>
    /// リソースの解放
    /// </summary>
    private void release_resources()
    {
        // Both controllers exist only after on_load_character_bone has run, hence the null checks;
        // End and PreDelete both call this.
        if (character_model_controller_m != null)
        {
            character_model_controller_m.ReleaseResources();
        }
        if (character_model_controller_f != null)
        {
            character_model_controller_f.ReleaseResources();
        }
    }

    /// <summary>
    /// 結果の開始
    /// </summary>
    /// <param name="_on_finish_gasha_result">演出終了delegate</param>
    /// <param name="_is_skipped_theater">ロビー演出がスキップされているか</param>
    public void Begin(System.Action _on_finish_gasha_result, bool _is_skipped_theater)
    {
        
        // Stored here and invoked once by End, which then clears it.
        on_finish_gasha_result = _on_finish_gasha_result;

        // During the presentation the UI canvas switches to screen-space-camera mode on the main
        // camera; End switches it back to overlay.
        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasRenderMode(RenderMode.ScreenSpaceCamera, (SingletonMonoBehaviour<GameManager>.Instance.mainCameraGameObject.GetComponent<Camera>()));

        if (back_ground_effect != null)
        {
            back_ground_effect.SetActive(true);
        }

        // 全体の表示
        // 全体のカメラ表示
        camera_3d_near.gameObject.SetActive(true);
        // Both cameras must already exist, so CreateCamera has to run before Begin.
        camera_3d_far.gameObject.SetActive(true);

        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasRectangleContains(CanvasType.SwitchingCameraCanvas);

        // The index restarts at 0 for each run. When the lobby presentation was skipped, no item
        // is shown and no tap callback is registered; is_skip is set instead, so the next Update
        // goes straight to the result list.
        current_item_id_index = 0;
        current_model = null;
        if (item_ids != null &&
            _is_skipped_theater == false)
        {
            // Shows item_ids[0] and routes each tap on the detail panel to show_next_item.
            set_show_item(item_ids[current_item_id_index]);
            GashaResultDetail.Instance.SetCallbackGashaResultCollision(show_next_item);
        }

        is_skip = _is_skipped_theater;

        // Update acts on is_skip only while this is true.
        IsPlayingGashaResult = true;
    }

    /// <summary>
    /// 結果の終了
    /// </summary>
    public void End()
    {
        // Undoes Begin step by step: overlay canvas, hidden effect and cameras, default canvas
        // rectangle, and no tap callback.
        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasRenderMode(RenderMode.ScreenSpaceOverlay, null);

        if (back_ground_effect != null)
        {
            back_ground_effect.SetActive(false);
        }

        // 全体の非表示
        // 全体の非表示カメラ非表示
        camera_3d_near.gameObject.SetActive(false);
        camera_3d_far.gameObject.SetActive(false);

        SingletonMonoBehaviour<UIManager>.Instance.SetCanvasRectangleContains(CanvasType.DefaultCanvas);

        if (GashaResultDetail.Instance != null)
        {
            GashaResultDetail.Instance.SetCallbackGashaResultCollision(null);
        }

        // Destroys every item model, disposes its holder, clears dict_models and resets the item
        // load flag, so the next run needs LoadItemModels again.
        destroy_gasha_result_model_controller();

        // Stops a fanfare that is still playing.
        init_se();

        release_resources();

        // The callback runs before IsPlayingGashaResult turns false and before the window closes.
        // It is cleared afterwards so a second End does not fire it again.
        if (on_finish_gasha_result != null)
        {
            on_finish_gasha_result();
            on_finish_gasha_result = null;
        }
        is_skip = false;

        IsPlayingGashaResult = false;

        // Closes the focus window that end_detail opened and turns list control off.
        Singleton<WindowFocusManager>.Instance.CloseWindow(this);
        IsEnableControll = false;
    }

    /// <summary>
    /// スキップ
    /// </summary>
    public void Skip()
    {
        // This only sets a flag; the jump to the list happens in Update, which checks it each
        // frame while the result is playing.
        is_skip = true;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        if( IsPlayingGashaResult &&
            is_skip == true)
        {
            // A skip hides whatever item or character is showing and jumps to the result list,
            // whatever the current index. init_models needs both character controllers, so the
            // bone load must have finished. The flag is cleared so this runs once.
            init_models();
            end_detail();
            is_skip = false;
        }
    }

    /// <summary>
    /// 閉じるボタンタップ時の処理 
    /// </summary>
    public void OnEscape()
    {
        // The result list's close button and an escape both end through end_result, which plays
        // the close sound first.
        end_result();
    }

    /// <summary>
    /// ガシャ結果モデルのアンロード処理
    /// </summary>
    private void destroy_gasha_result_model_controller()
    {
        // Each controller's Model is destroyed before its holder is disposed.
        foreach(GashaResultModelController dict_model in dict_models.Values)
        {
            dict_model.Destroy();
            dict_model.Unload();
        }

        dict_models.Clear();

        is_end_load_item_models = false;

        // 現在見ているアイテムID配列の添字
        current_item_id_index = 0;

        current_model = null;
    }

    /// <summary>
    /// 次のアイテムの表示
    /// </summary>
    private void show_next_item()
    {
        // Runs on each tap of the detail panel; without item IDs there is nothing to advance.
        if( item_ids == null )
        {
            return;
        }

        // The previous item or character is hidden first in every case. With three IDs, taps move
        // the index to 1 and then 2; the third tap makes it 3, equal to Length, so end_detail
        // shows the list instead of another item.
        init_models();

        current_item_id_index++;

        if (current_item_id_index < item_ids.Length)
        {
            set_show_item(item_ids[current_item_id_index]);
        }
        else
        {
            end_detail();
        }
    }

    /// <summary>
    /// ガシャ演出表示モデルの設定
    /// </summary>
    /// <param name="_item_id">アイテムID</param>
    private void set_show_item(int _item_id)
    {
        // An ID missing from the item master leaves nothing shown for this tap, because the caller
        // has already hidden the previous model, and no fanfare plays.
        ItemMasterData item_master_data = Singleton<ItemMasterDataManager>.Instance.Find(_item_id);
        if (item_master_data == null)
        {
            return;
        }

        // The previous item's fanfare is stopped before a new one starts, so at most one plays at
        // a time.
        init_se();

        // Rarity 4 and below plays the low fanfare and rarity 5 and above plays the high one;
        // rarity 4 gives the low SE and rarity 5 the high SE.
        if (item_master_data.Rarity < 5)
        {
            se_fanfare_rarity_low = SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(GASHA_RESULT_SE_FANFARE_RARITY_LOW, false);
        }
        else
        {
            se_fanfare_rarity_high = SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(GASHA_RESULT_SE_FANFARE_RARITY_HIGH, false);
        }

        // The camera pose is set before the model is shown. Avatar Head, Tops and Bottoms items
        // get their own poses, the same three types that is_fitting_avatar sends to the character
        // display.
        GashaCameraData camera_data = find_camera_position(item_master_data);
        set_position_and_rotation_camera_3d_near(camera_data.Position, camera_data.Rotation);

        // Wearable avatar parts are shown on the male or female character; every other item uses
        // its preloaded model from dict_models.
        if (is_fitting_avatar(item_master_data))
        {
            show_fitting_avatar_model(item_master_data);
        }
        else
        {
            show_simple_model(item_master_data);
        }

        // The panel receives the name, icon and rarity; GashaResultDetail rebuilds its stars from
        // the rarity on its next Update.
        GashaResultDetail.Instance.SetDetailData(
            Singleton<TextDataManager>.Instance.GetItemNameText(item_master_data),
            Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam(item_master_data),
            item_master_data.Rarity
            );
    }

    /// <summary>
    /// 表示しているモデルの非表示化
    /// </summary>
    private void init_models()
    {
        // Models are hidden rather than destroyed. They stay in dict_models for reuse when a later
        // result item shares the same model ID.
        if (current_model != null)
        {
            current_model.Model.SetActive(false);
            current_model = null;
        }

        // Both characters are hidden in every case, so the character controllers must exist by
        // now; this holds once the bone load has finished.
        character_model_controller_m.SetVisibleModel(false);
        character_model_controller_f.SetVisibleModel(false);
    }

    /// <summary>
    /// SEの初期化
    /// </summary>
    private void init_se()
    {
        // Each handle is stopped only while it still plays, and then both handles are dropped; a
        // fanfare that already ended is simply forgotten.
        if(se_fanfare_rarity_high != null && SingletonMonoBehaviour<SoundManager>.Instance.IsPlaySe(se_fanfare_rarity_high))
        {
            SingletonMonoBehaviour<SoundManager>.Instance.StopSE(se_fanfare_rarity_high);
        }
        if(se_fanfare_rarity_low != null && SingletonMonoBehaviour<SoundManager>.Instance.IsPlaySe(se_fanfare_rarity_low))
        {
            SingletonMonoBehaviour<SoundManager>.Instance.StopSE(se_fanfare_rarity_low);
        }

        se_fanfare_rarity_low = null;
        se_fanfare_rarity_high = null;
    }

    /// <summary>
    /// 演出の終了
    /// </summary>
    private void end_detail()
    {
        // ガシャ配置画面全体のボタンの非表示
        gasha_menu_root.InitSkipButtonScale();
        // Hides the skip button and the item detail, shows the result list filled with every item
        // ID of this run, and makes the list's close button call end_result.
        gasha_menu_root.SetActiveSkipButton(false);
        // ガシャ演出の表示非表示
        gasha_menu_root.SetActiveResultDetail(false);
        // ガシャ結果の表示
        gasha_menu_root.SetActiveResultList(true);
        // 結果のアイテムのセット
        gasha_menu_root.SetGashaResultListItem(item_ids);
        // 結果の閉じるボタンコールバックのセット
        gasha_menu_root.SetCallbackGashaResultListButtonClose(end_result);

        // With the tap callback removed, further taps on the detail panel no longer call
        // show_next_item once the list is up.
        if (GashaResultDetail.Instance != null)
        {
            GashaResultDetail.Instance.SetCallbackGashaResultCollision(null);
        }

        // Opening the focus window lets OnEscape reach this object. IsEnableControll reports that
        // the list is interactive until End clears it.
        Singleton<WindowFocusManager>.Instance.OpenWindow(this);
        IsEnableControll = true;
    }

    /// <summary>
    /// ガシャ演出の終了
    /// </summary>
    private void end_result()
    {
        // The close sound is played without keeping a handle, so init_se in End does not stop it.
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(GASHA_RESULT_SE_CLOSE, false);

        gasha_menu_root.SetActiveResultList(false);
        End();
    }

    /// <summary>
    /// ガシャで演出するアイテムのカメラ位置を調べる
    /// </summary>
    /// <param name="_item_master_data">アイテムマスタデータ</param>
    /// <returns>ガシャで演出するアイテムのカメラ位置のデータ</returns>
    private GashaCameraData find_camera_position(ItemMasterData _item_master_data)
    {
        // Non-avatar items and avatar types other than Head, Tops and Bottoms fall back to the
        // Default pose. Every key used here is added in the constructor, so each lookup finds it.
        if (_item_master_data.ItemType == ItemType.Avatar)
        {

            switch (_item_master_data.AvatarTypeID)
            {
                case AvatarType.Head:

                    return dict_camera_positions[GashaCameraDataType.AvatarHead];

                case AvatarType.Tops:

                    return dict_camera_positions[GashaCameraDataType.AvatarTops];

                case AvatarType.Bottoms:

                    return dict_camera_positions[GashaCameraDataType.AvatarBottoms];
                default:

                    return dict_camera_positions[GashaCameraDataType.Default];
            }

        }
        else
        {
            return dict_camera_positions[GashaCameraDataType.Default];
        }
    }

    /// <summary>
    /// キャラクターに装備されるアイテムかどうか
    /// </summary>
    /// <param name="_item_master_data">アイテムマスタデータ</param>
    /// <returns>キャラクターに装備されるアイテムかどっか</returns>
    private bool is_fitting_avatar(ItemMasterData _item_master_data)
    {
        // True only for avatar items of type Head, Tops or Bottoms; find_camera_position applies
        // the same test when it picks the avatar poses.
        if (_item_master_data.ItemType != ItemType.Avatar)
        {
            return false;
        }
        else if(_item_master_data.AvatarTypeID != AvatarType.Head &&
            _item_master_data.AvatarTypeID != AvatarType.Tops &&
            _item_master_data.AvatarTypeID != AvatarType.Bottoms)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 装備できるアイテムを装備した姿の表示
    /// </summary>
    /// <param name="_item_master_data">アイテムマスタデータ</param>
    private void show_fitting_avatar_model(ItemMasterData _item_master_data)
    {
        // Any gender other than Masculine goes to the female character. Only the won part is
        // requested, and the character is made visible later by the change-finished callback, not
        // here. The bone's rotation controller is re-initialised for each item.
        if( _item_master_data.TargetGender == GenderType.Masculine )
        {
            character_model_controller_m.RequestChangeModelTargetAvatarOnly(_item_master_data.ItemMasterID);
            character_model_controller_m.SetCallbackFinishedChangeModelAll( callback_finished_change_model_all_m );

            ModelRotationController rotation = character_bone_m.GetComponent<ModelRotationController>();
            rotation.Init();
        }
        else
        {
            character_model_controller_f.RequestChangeModelTargetAvatarOnly(_item_master_data.ItemMasterID);
            character_model_controller_f.SetCallbackFinishedChangeModelAll(callback_finished_change_model_all_f);

            ModelRotationController rotation = character_bone_f.GetComponent<ModelRotationController>();
            rotation.Init();
        }
    }

    /// <summary>
    /// モデル変更コールバック(男)
    /// </summary>
    private void callback_finished_change_model_all_m()
    {
        // The callback is one-shot: it shows the character once the model change is complete and
        // then unregisters itself, so later changes do not reveal the character on their own.
        character_model_controller_m.SetVisibleModel(true);
        character_model_controller_m.SetCallbackFinishedChangeModelAll( null );
    }

    /// <summary>
    /// モデル変更コールバック(女)
    /// </summary>
    private void callback_finished_change_model_all_f()
    {
        // Female counterpart of callback_finished_change_model_all_m.
        character_model_controller_f.SetVisibleModel(true);
        character_model_controller_f.SetCallbackFinishedChangeModelAll(null);
    }

    /// <summary>
    /// 装備しないアイテムの表示
    /// </summary>
    /// <param name="_item_master_data">アイテムマスタデータ</param>
    private void show_simple_model(ItemMasterData _item_master_data)
    {
        // モデルMIDが""の場合モデル識別ID0を参照する
        int model_m_id = string.IsNullOrEmpty(_item_master_data.ModelID) ? 0 : int.Parse(_item_master_data.ModelID);

        // The key is present only if load_item_model added it. That only happens when the item was
        // found and, for non-zero IDs, its model path was resolved.
        GashaResultModelController model_controller;
        // The key comes from the same empty-to-0 mapping as in load_item_model, so both methods
        // resolve an item to the same entry; a ModelID of "" gives key 0, the general item object.
        if (dict_models.TryGetValue(model_m_id, out model_controller) == false)
        {
            return;
        }
        // current_model is what init_models later hides.
        current_model = model_controller;
        current_model.Model.SetActive(true);

        // The rotation controller lives on Model, the parent created in SetModel, and is
        // re-initialised for every showing.
        ModelRotationController rotation = current_model.Model.GetComponent<ModelRotationController>();
        rotation.Init();
    }


    /// <summary>
    /// 背景エフェクトのロード
    /// </summary>
    private void load_back_ground_effect()
    {
        // The flag is cleared before the request, so IsEndLoad waits for this load even when Load
        // runs again.
        is_end_load_back_ground_effect = false;

        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(
            PATH_BACK_GROUND_EFFECT,
            0,
            on_load_back_ground_effect,
            ResourceManager.ResourceLocation.Auto
            );
    }

    /// <summary>
    /// 背景エフェクトのロード終了
    /// </summary>
    /// <param name="_load_object">ロードオブジェクト</param>
    /// <param name="_kickback_id">引き戻しID</param>
    private void on_load_back_ground_effect(ResourceHolder _load_object, int _kickback_id)
    {
        // This holder is disposed as soon as the prefab is taken, before instantiation, unlike
        // item model holders, which are kept until Unload.
        GameObject prefab = ResourceHolder.GetResource<GameObject>(_load_object);
        _load_object.Dispose();

        if (prefab == null)
        {
            return;
        }

        // The effect sits 50 units behind the origin on z and stays hidden until Begin.
        back_ground_effect = GameObject.Instantiate(prefab) as GameObject;

        back_ground_effect.transform.position = new Vector3(0.0f, 0.0f, -50.0f);

        back_ground_effect.SetActive(false);

        is_end_load_back_ground_effect = true;
    }

    /// <summary>
    /// キャラクターのボーンのロード
    /// </summary>
    private void load_character_bone()
    {
        // The flag is cleared before the request, so IsEndLoad waits for this load.
        is_end_load_character_bone = false;

        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(
            PATH_CHARACTER_BONE,
            0,
            on_load_character_bone,
            ResourceManager.ResourceLocation.Auto
            );
    }

    /// <summary>
    /// キャラクターのボーンのロード終了
    /// </summary>
    /// <param name="_load_object">ロードオブジェクト</param>
    /// <param name="_kickback_id">引き戻しID</param>
    private void on_load_character_bone(ResourceHolder _load_object, int _kickback_id)
    {
        // One prefab yields two rigs, male and female, both at the origin, where the avatar camera
        // poses point.
        GameObject prefab = ResourceHolder.GetResource<GameObject>(_load_object);

        if (prefab == null)
        {
            return;
        }

        character_bone_m = GameObject.Instantiate(prefab) as GameObject;
        character_bone_f = GameObject.Instantiate(prefab) as GameObject;
        character_bone_m.transform.position = new Vector3(0.0f, 00.0f, 0.0f);
        character_bone_f.transform.position = new Vector3(0.0f, 00.0f, 0.0f);

        // Each rig gets a ModelRotationController, which show_fitting_avatar_model re-initialises
        // for each item.
        character_bone_m.AddComponent<ModelRotationController>();
        character_bone_f.AddComponent<ModelRotationController>();

        // Each character starts from the default face, hair, head, tops, bottoms and motion
        // constants for its gender. RequestChangeModelTargetAvatarOnly later swaps in only the won
        // part.
        character_model_controller_m = new CharacterModelController(
            character_bone_m, 
            DEFAULT_MODEL_ID_FACE_M, //顔
            DEFAULT_MODEL_ID_HAIR_M, //髪型
            DEFAULT_MODEL_ID_HEAD_M, //ヘルメット
            DEFAULT_MODEL_ID_TOPS_M, //服
            DEFAULT_MODEL_ID_BOTTOMS_M, //下
            DEFAULT_MOTION_INDEX_M
            );

        character_model_controller_f = new CharacterModelController(
            character_bone_f, 
            DEFAULT_MODEL_ID_FACE_F, //顔
            DEFAULT_MODEL_ID_HAIR_F, //髪型
            DEFAULT_MODEL_ID_HEAD_F, //ヘルメット
            DEFAULT_MODEL_ID_TOPS_F, //服
            DEFAULT_MODEL_ID_BOTTOMS_F, //下
            DEFAULT_MOTION_INDEX_F
           );

        character_model_controller_m.Init();
        character_model_controller_f.Init();

        // The flag is set before the holder is disposed. A null prefab returns earlier and leaves
        // the flag false.
        is_end_load_character_bone = true;
        _load_object.Dispose();
    }

    /// <summary>
    /// ガシャ演出で流すアイテムのモデルをロードする
    /// </summary>
    /// <param name="_item_ids">アイテムIDリスト</param>
    private void load_item_models(int[] _item_ids)
    {
        //ロード状態フラグのリセット
        is_end_load_item_models = false;

        // Each ID starts its own asynchronous request, but completion is tracked per dict_models
        // entry, not per ID.
        for (int item_count = 0; item_count < _item_ids.Length; item_count++)
        {
            load_item_model(_item_ids[item_count]);
        }
    }

    /// <summary>
    /// ガシャ演出で流すアイテムのモデルをロードする
    /// </summary>
    /// <param name="_item_id">アイテムID</param>
    private void load_item_model(int _item_id)
    {
        // An unknown ID adds no entry, so show_simple_model later finds nothing to show for it.
        ItemMasterData item_master_data = Singleton<ItemMasterDataManager>.Instance.Find(_item_id);
        if (item_master_data == null)
        {
            return;
        }

        // モデルMIDが""の場合モデル識別ID0を参照する
        int model_m_id = string.IsNullOrEmpty(item_master_data.ModelID) ? 0 : int.Parse(item_master_data.ModelID);

        //使用するモデルがすでに読み込み済みの場合はキャンセル
        if (dict_models.ContainsKey(model_m_id))
        {
            // Items that share a model ID share one load and one controller, and later items reuse
            // the first item's entry.
            return;
        }

        //モデルIDが0の場合リソースパスを指定する
        if(model_m_id == 0)
        {
            // Model ID 0 loads the general item object. The model ID is passed as the kickback ID,
            // and on_load_back_item_models uses it as the dictionary key.
            Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(
            PATH_GENERAL_ITEM_OBJECT,
            model_m_id,
            on_load_back_item_models,
            ResourceManager.ResourceLocation.Auto);

            // The entry is added right after the request, and IsEndLoadAllItemModel waits until
            // its IsSetGameObject turns true.
            dict_models.Add(model_m_id, new GashaResultModelController());
        }
        else
        {
            string resource_path = string.Empty;

            //モデルマスタ情報取得
            bool bRet = Singleton<PlayerEquipModelDataManager>.Instance.GetModelPath( model_m_id, out resource_path );

            // When GetModelPath finds no path, nothing is requested and no entry is added. That
            // item is then not waited for and shows no model.
            if (bRet == true)
            {
                Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(
                    resource_path,
                    model_m_id,
                    on_load_back_item_models,
                    ResourceManager.ResourceLocation.Auto);

                dict_models.Add(model_m_id, new GashaResultModelController());
            }
        }
    }

    /// <summary>
    /// モデルロード終了時処理
    /// </summary>
    /// <param name="_load_object">ロードオブジェクト</param>
    /// <param name="_kickback_id">引き戻しID</param>
    private void on_load_back_item_models(ResourceHolder _load_object, int _kickback_id)
    {
        Debug.Log("load finish " + _load_object.ToString() + "  no = " + _kickback_id.ToString());

        // The kickback ID is the model ID given to LoadResourceAsync, so it selects the matching
        // controller. A failed SetModel returns before the flag is recomputed.
        if (dict_models[_kickback_id].SetModel(_load_object) == false)
        {
            return;
        }

        // The flag is recomputed after every successful load. With two entries, the first callback
        // leaves it false and the second makes it true.
        is_end_load_item_models = IsEndLoadAllItemModel();
    }

    /// <summary>
    /// すべてのモデルが終了しているかどうか
    /// </summary>
    /// <returns></returns>
    private bool IsEndLoadAllItemModel()
    {
        // An empty dictionary would count as loaded, but this is only reached from a load
        // callback, which needs at least one entry.
        foreach(GashaResultModelController controller in dict_models.Values)
        {
            if(controller.IsSetGameObject == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 3d視点カメラ(近)の生成
    /// </summary>
    private void create_camera_3d_near()
    {
        // An existing camera is kept, and none of its settings are applied again.
        if (camera_3d_near != null)
        {
            return;
        }

        GameObject camera_object = new GameObject();

        camera_object.name = CAMERA_3D_NEAR_NAME;

        camera_3d_near = camera_object.AddComponent<Camera>();

        // ガシャ
        camera_3d_near.nearClipPlane = CAMERA_3D_NEAR_CLIPPING_PLANES_NEAR;
        camera_3d_near.farClipPlane = CAMERA_3D_NEAR_CLIPPING_PLANES_FAR;
        // Depth 20 draws after the far camera's depth 10, and clearing only the depth buffer keeps
        // the far camera's image underneath.
        camera_3d_near.depth = CAMERA_3D_NEAR_DEPTH;
        camera_3d_near.clearFlags = CameraClearFlags.Depth;
        // The viewport covers the full width and the band from 22% to 78% of the screen height
        // (0.22 + 0.56 = 0.78).
        camera_3d_near.rect = new Rect(0.0f, 0.22f, 1.0f, 0.56f);
        // Renders layer 12 only, while the far camera renders layer 22 only.
        camera_3d_near.cullingMask = (1 << 12);
        camera_3d_near.fieldOfView = 32.0f;

        // Starts at the origin with no rotation; set_show_item moves it to each item's pose.
        set_position_and_rotation_camera_3d_near(new Vector3(0.0f, 0.0f, 0.0f), Vector3.zero);

        camera_object.AddComponent<GUILayer>();
        camera_object.AddComponent<FlareLayer>();

        // Created inactive; Begin activates it and End deactivates it.
        camera_object.SetActive(false);
    }

    /// <summary>
    /// 3d視点カメラ(遠)の生成
    /// </summary>
    private void create_camera_3d_far()
    {
        if (camera_3d_far != null)
        {
            return;
        }

        GameObject camera_object = new GameObject();

        camera_object.name = CAMERA_3D_FAR_NAME;

        camera_3d_far = camera_object.AddComponent<Camera>();

        // ガシャ
        camera_3d_far.nearClipPlane = CAMERA_3D_FAR_CLIPPING_PLANES_NEAR;
        camera_3d_far.farClipPlane = CAMERA_3D_FAR_CLIPPING_PLANES_FAR;
        camera_3d_far.depth = CAMERA_3D_FAR_DEPTH;
        // Clearing to solid black makes this camera the backdrop beneath the near camera.
        camera_3d_far.clearFlags = CameraClearFlags.SolidColor;
        camera_3d_far.backgroundColor = Color.black;
        camera_3d_far.cullingMask = (1 << 22);

        camera_object.AddComponent<GUILayer>();
        camera_object.AddComponent<FlareLayer>();

        camera_object.SetActive(false);
    }

    /// <summary>
    /// 3d視点カメラ(近)の座標及び回転情報の設定
    /// </summary>
    /// <param name="_position">座標</param>
    /// <param name="_rotation">回転情報</param>
    private void set_position_and_rotation_camera_3d_near(Vector3 _position, Vector3 _rotation)
    {
        // The rotation is taken as Euler angles in degrees, as in the poses built in the
        // constructor.
        camera_3d_near.transform.position = _position;
        camera_3d_near.transform.rotation = Quaternion.Euler(_rotation);
    }

    /// <summary>
    /// 3d視点カメラ(近)の破棄
    /// </summary>
    private void delete_camera_3d_near()
    {
        if (camera_3d_near == null)
        {
            return;
        }

        // ゲームオブジェクトのみの破棄を行う
        GameObject.Destroy(camera_3d_near.gameObject);
        // Destroying the GameObject also removes the Camera on it. Clearing the field lets
        // create_camera_3d_near build a new one.
        camera_3d_near = null;
    }

    /// <summary>
    /// 3d視点カメラ(遠)の破棄
    /// </summary>
    private void delete_camera_3d_far()
    {
        if (camera_3d_far == null)
        {
            return;
        }

        // Same as the near camera; clearing the field allows create_camera_3d_far to run again.
        GameObject.Destroy(camera_3d_far.gameObject);
        camera_3d_far = null;
    }

    /// <summary>
    /// ガシャ演出で使うカメラデータの種類
    /// </summary>
    private enum GashaCameraDataType
    {
        /// <summary>
        /// デフォルトカメラ
        /// </summary>
        Default,

        /// <summary>
        /// アバター(頭)カメラ
        /// </summary>
        AvatarHead,

        /// <summary>
        /// アバター(服)カメラ
        /// </summary>
        AvatarTops,

        /// <summary>
        /// アバター(下)カメラ
        /// </summary>
        AvatarBottoms
    }
}
