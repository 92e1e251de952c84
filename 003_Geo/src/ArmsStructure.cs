/*
 * Builds a weapon model out of prefabs that are loaded asynchronously. SetArmsBasePart loads the
 * base prefab. When it arrives, its callback creates fresh Bones_Root, Meshes_Root and Nozzle
 * transforms under the stored parent, moves the prefab's joint hierarchy under the bones root, and
 * puts its skinned renderer in slot 0. SetArmsPart then loads the Blade, Nozzle or Shield prefab.
 * Its callback rebinds that renderer to the base bones and stores it in the slot matching the
 * part's enum value, so the base must be loaded before any part. Each pending load's callback is
 * kept per part type until the load finishes or CancelLoad clears it. Loaded resource holders are
 * released by DestroyAllParts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アームズシステム.
/// </summary>
public class ArmsStructure {

    /// <summary>
	/// アームズの作成などが終わった時に呼ばれるコールバック.
	/// </summary>
	public delegate void FinishCallback(BLADE_TYPE _type, ArmsStructure _arms_structure);

    /// <summary>
    /// パーツのタイプ.
    /// </summary>
    public enum PARTS_TYPE {
        /// <summary>
        /// ベース.
        /// </summary>
        Base,

        /// <summary>
        /// 武器.
        /// </summary>
        Blade,

        /// <summary>
        /// 銃口.
        /// </summary>
        Nozzle,

        /// <summary>
        /// シールド.
        /// </summary>
        Shield,
    }

    /// <summary>
    /// リクエストの状態を管理するクラス.
    /// </summary>
    private class RequestStateManager {
        /// <summary>
        /// One slot per PARTS_TYPE value, indexed by the enum's int value; a null slot means no
        /// pending request for that part.
        /// </summary>
        private readonly RequestState[] RequestState;

        public RequestStateManager() {
            // Sized from the enum's name count, so with four members the array has four slots and
            // every cast value 0 to 3 is a valid index.
            var length = Enum.GetNames(typeof(PARTS_TYPE)).Length;
            this.RequestState = new RequestState[length];
        }

        public bool isExist(PARTS_TYPE _type) {
            return this.RequestState[(int) _type] != null;
        }

        public void AddRequest(PARTS_TYPE _type, string _parts_name, FinishCallback _call_back) {
            // Overwrites any earlier pending request for the same part, so only the latest
            // callback is kept.
            this.RequestState[(int) _type] = new RequestState(_parts_name, _call_back);
        }

        public void RemoveRequest(PARTS_TYPE _type) {
            this.RequestState[(int) _type] = null;
        }

        public FinishCallback GetCallBack(PARTS_TYPE _type) {
            // Returns null when the part has no pending request, so callers must check before
            // invoking.
            return this.isExist(_type)
                ? RequestState[(int) _type].CallBack : null;
        }
    }

    /// <summary>
    /// リクエストの構造体.
    /// </summary>
    private class RequestState {
        public readonly string PartsName;
        public readonly FinishCallback CallBack;

        public RequestState(string _parts_name, FinishCallback _calll_back) {
            this.PartsName = _parts_name;
            this.CallBack = _calll_back;
        }
    }

    /// <summary>
	/// ベースのボーンズの根本.
	/// </summary>
	private Transform bones_root = null;


    /// <summary>
    /// メッシュの根本.
    /// </summary>
    private Transform meshes_root = null;


    /// <summary>
    /// 銃口.
    /// </summary>
    private Transform muzzle = null;


    /// <summary>
    /// アームズモーション.
    /// </summary>
    private ArmsMotion arms_motion = null;


    /// <summary>
    /// レイヤータイプ.
    /// </summary>
    private Layer.Type asigned_layer;


    /// <summary>
    /// 生成したスキンメッシュレンダラーのオブジェクト.
    /// </summary>
    private SkinnedMeshRenderer[] smrs = null;


    /// <summary>
    /// アームズのボーンズ.
    /// </summary>
    private Transform[] bones = null;


    /// <summary>
    /// アームズステラクチャーが変更した時の親の移し先.
    /// </summary>
    private Transform new_arms_parent = null;


    /// <summary>
    /// Resource holders from finished loads, kept so that DestroyAllParts can Dispose them.
    /// </summary>
    private List<ResourceHolder> loaded_resources = new List<ResourceHolder>();

    /// <summary>
    /// リクエストのリスト.
    /// </summary>
    private readonly RequestStateManager request_manager = new RequestStateManager();


    /// <summary>
    /// ローディング中の動的リソースのリスト.
    /// </summary>
    private List<AsyncLoadOperation> list_loading_operation = new List<AsyncLoadOperation>();

    /// <summary>
    /// Stays Invalid until SetAsignedLayer is called; every renderer the load callbacks create is
    /// put on whatever layer is stored here.
    /// </summary>
    public ArmsStructure() {
        // 初期化.
        this.asigned_layer = Layer.Type.Invalid;
    }

    // アームズが可視になっても大丈夫な状態か.
    public bool canBeVisible {
        // True only when all four renderer slots are filled and ArmsMotion reports initDone; for
        // example, after only the base has loaded, slots 1 to 3 are null and this stays false
        // until the Blade, Nozzle and Shield loads have all arrived.
        get {
            // SMRの全要素が生成済みだったら.
            bool can_be_visible = smrs != null
                     && smrs[0] != null
                     && smrs[1] != null
                     && smrs[2] != null
                     && smrs[3] != null;

            // アームズモーションの初期化が完了していたら.
            can_be_visible = arms_motion != null ? can_be_visible && arms_motion.initDone : false;

            return can_be_visible;
        }
    }

    // ベース生成が完了したか.
    public bool isSetBase {
        // Set to false when a base load is requested and to true once the base callback has built
        // the new hierarchy.
        get;
        private set;
    }


	/// <summary>
	/// 要素のレイヤータイプを設定する.
	/// </summary>
	/// <param name="_layer_type">レイヤータイプ.</param>
	public void SetAsignedLayer(Layer.Type _layer_type) {

        // 変更があったか判定して.
        if (this.asigned_layer != _layer_type && this.smrs != null) {

            // 要素にあるかぎり全部変更する.
            foreach (var smr in this.smrs) {
                // Slots for parts that have not loaded yet are null and are skipped.
                if (smr != null) {
                    Layer.SetToGameObject(smr.gameObject, _layer_type);
                }
            }
        }

        // Stored even when smrs is null or the layer is unchanged, so renderers created later by
        // the load callbacks pick up this layer.
        this.asigned_layer = _layer_type;
    }

    /// <summary>
	/// ベースの部分を作る
	/// </summary>
	/// <param name="_parent">ベースの部分の親.</param>
	/// <param name="_finish_callback">作る時間が終わったら、呼ばれるコールバック.</param>
	public void SetArmsBasePart(BLADE_TYPE _blade_type, bool _is_red_core, Transform _parent, FinishCallback _finish_callback) {

        // 設えるプレファブのパスを取る.
        string base_path = get_base_prefab_path(_blade_type, _is_red_core);

        // プレファブの非同期ロード開始.
        var load_op = Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<GameObject>(base_path, (int)_blade_type, callback_load_base_part);
        // The handle is kept so that CancelLoad can cancel it; the blade type passed as the
        // kickback id comes back to set_load_base_parts and is cast to BLADE_TYPE there.
        this.list_loading_operation.Add(load_op);

        // 再生成として初期化する.
        this.isSetBase = false;

        // とっとくやつ.
        this.new_arms_parent = _parent;
        // The load callback reads both the parent and the callback, so a second call made before
        // the first load completes replaces them.
        this.request_manager.AddRequest(PARTS_TYPE.Base, base_path, _finish_callback);
    }

    /// <summary>
    /// ベースパーツの非同期ローディング完了時のコールバック.
    /// </summary>
    /// <param name="_load_object"></param>
    /// <param name="_kickback_id"></param>
    private void callback_load_base_part(ResourceHolder _load_object, int _kickback_id) {
        // リソースを読み込む.
        var loaded_res = ResourceHolder.GetResource<GameObject>(_load_object);
        // With a null resource the method returns before anything is recorded: the Base request
        // and the stored parent stay set, and the holder is not added for release.
        if (null == loaded_res) {
            return;
        }
        // The hierarchy is built before the holder is recorded and finished handles are pruned, so
        // the Base callback runs during this call.
        this.set_load_base_parts(_kickback_id, loaded_res);

        // 開放予定リストに登録.
        this.loaded_resources.Add(_load_object);

        // ロードが終了しているハンドルは削除.
        this.list_loading_operation.RemoveAll(_a => _a == null || _a.IsDone);
    }

    /// <summary>
	/// ロードしたものをセットする.
	/// </summary>
    /// <param name="_kickback_id"></param>
    /// <param name="_prefab"></param>
    private void set_load_base_parts(int _kickback_id, GameObject _prefab) {

        // The kickback id is the blade type sent by SetArmsBasePart; it is used only as the first
        // argument to the finish callback.
        BLADE_TYPE blade_type = (BLADE_TYPE) _kickback_id;

        // 親を取っておく.
        Transform new_arms_parent = this.new_arms_parent;

        if (_prefab == null) {
            return;
        }

        // 以前の骨たちを削除する.
        if (this.bones_root != null) {
            // The old bones root is removed with DestroyImmediate, while the old meshes root and
            // muzzle go through Destroy, which Unity defers to the end of the frame.
            GameObject.DestroyImmediate(this.bones_root.gameObject);
        }
        if (this.meshes_root != null) {
            GameObject.Destroy(this.meshes_root.gameObject);
        }
        if (this.muzzle != null) {
            GameObject.Destroy(this.muzzle.gameObject);
        }

        // ベースの骨を生成して.
        this.bones_root = new GameObject("Bones_Root").transform;
        // メッシュの骨を生成して.
        this.meshes_root = new GameObject("Meshes_Root").transform;
        // 銃口オブジェクトを生成.
        this.muzzle = new GameObject("Nozzle").transform;

        // 骨を親に入れ込む.
        this.bones_root.SetParent(new_arms_parent, false);
        // The previous meshes root and muzzle were destroyed above before these were created.
        this.meshes_root.SetParent(new_arms_parent, false);
        // All three new roots go under the stored parent with worldPositionStays false, so they
        // take the parent's space with an identity local transform.
        this.muzzle.SetParent(new_arms_parent, false);

        // プレハブを生成。
        GameObject asset = GameObject.Instantiate(_prefab);
        // ベースのジョイントを親に入れる.
        Transform joint_roots = asset.transform.FindChild("joint_Root");
        // The prefab is expected to have a direct child named joint_Root; that subtree becomes the
        // live skeleton under Bones_Root.
        joint_roots.SetParent(this.bones_root, false);
        // GetComponentsInChildren includes joint_Root itself, so this array holds every transform
        // of the skeleton, root included. Every later part is remapped onto this bone set.
        this.bones = joint_roots.GetComponentsInChildren<Transform>();

        int lenght = Enum.GetValues(typeof(PARTS_TYPE)).Length;
        // A new four-slot array replaces the old one, so renderers from an earlier build are no
        // longer referenced here; their objects went with the old meshes root.
        this.smrs = new SkinnedMeshRenderer[lenght];

        // シーンにアタッチされているスキンメッシュレンダラーを取る.
        var attached_smrs = asset.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        // The first skinned renderer found, inactive ones included, becomes the base mesh; any
        // other renderers stay on the instance and are destroyed with it at the end.
        var base_smr = attached_smrs[0];

        // メッシュを親に入れ込む.
        base_smr.transform.SetParent(this.meshes_root, false);

        // The prefab renderer's own bone list is exchanged for the array that ResetBones returns
        // when given that list and the live skeleton, so the mesh follows the moved joints.
        Transform[] affected_bones = SMRCombineTools.ResetBones(base_smr.bones, this.bones);

        //取ってきたボーンを突っ込んで
        base_smr.bones = affected_bones;

        // 初期は表示しないで.
        base_smr.enabled = false;

        // レイヤー設定.
        Layer.SetToGameObject(base_smr.gameObject, this.asigned_layer);

        //リストに突っ込む.
        this.smrs[0] = base_smr;

        // アームズモーションを取得する.
        this.arms_motion = this.bones_root.gameObject.AddComponent<ArmsMotion>();

        // セットベースが完了.
        this.isSetBase = true;

        // コールバックを取得する.
        var callback = request_manager.GetCallBack(PARTS_TYPE.Base);

        // その時間が終わったら、コールバック呼ぶ.
        if (callback != null) {
            // The callback runs after isSetBase is true and before the request is cleared, so
            // ExistChangeRequest(Base) still returns true inside it.
            callback(blade_type, this);
        }

        // 使わなくなったパラメーターを閉じて.
        this.clear_async_load_param(PARTS_TYPE.Base);

        //元となったプレファブを削除する.
        GameObject.Destroy(asset);
    }

    /// <summary>
	/// 使わなくなった非同期ローダー関係のパラメーターを削除する.
	/// </summary>
	/// <param name="_parts_type">パーツのタイプ.</param>
	private void clear_async_load_param(PARTS_TYPE _parts_type) {
        // Clears the stored parent only for Base.
        if (_parts_type == PARTS_TYPE.Base) {
            // Only the base load uses the stored parent, so part requests leave it alone.
            this.new_arms_parent = null;
        }
        this.request_manager.RemoveRequest(_parts_type);
    }

    /// <summary>
	/// アームズのパーツを生成.
	/// </summary>
	/// <param name="_type">パーツのタイプ.</param>
	/// <param name="_prefab_path">そのプレファブのパス.</param>
	/// <param name="_material_name">マテリアル.</param>
    /// <param name="_finish_callback">終わり.</param>
    public void SetArmsPart(PARTS_TYPE _type, string _prefab_path, string _material_name, FinishCallback _finish_callback) {
        // The base cannot be loaded through this path; it goes through SetArmsBasePart.
        if (_type == PARTS_TYPE.Base) {
            return;
        }
        // 再生成部分を追加する.
        this.request_manager.AddRequest(_type, _prefab_path, _finish_callback);

        // The part type's int value travels as the kickback id and is cast back to PARTS_TYPE in
        // callback_load_parts.
        int cache_type = (int) _type;

        var load_op = Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<GameObject>(_prefab_path,cache_type, callback_load_parts);

        // 開放リストに登録
        this.list_loading_operation.Add(load_op);
    }

    /// <summary>
	/// パーツのロードが終わったら、よばれる.
	/// </summary>
	/// <param name="_load_object">ロードが終わったプレファブのパス.</param>
    /// <param name="_kickback_id">キックバックのID.</param>
    private void callback_load_parts(ResourceHolder _load_object, int _kickback_id) {

        // ロードしたオブジェクト.
        GameObject load_object = ResourceHolder.GetResource<GameObject>(_load_object);

        // パーツのタイプ.
        PARTS_TYPE cache_type = (PARTS_TYPE) _kickback_id;

        // もしロードが終わったオブジェクトがnullだったら、キャンセル.
        if (load_object == null) {
            // On a null resource nothing is recorded and the request for this part stays pending.
            return;
        }
        
        // 開放予定リストに登録
        this.loaded_resources.Add(_load_object);

        // 現在の状態を確認して、 骨が削除されていたら、 プレファブ生成をキャンセルする.
        foreach (var bone in this.bones) {
            // Unity's overloaded equality makes a destroyed Transform compare equal to null, so
            // this detects a skeleton destroyed after the load started; in that case no instance
            // is made.
            if (null == bone) {
                _load_object.Dispose();
                return;
            }
        }

        // プレハブを生成。
        GameObject asset = GameObject.Instantiate(load_object);

        //シーンに反映されているスキンメッシュレンダラーを取る.
        var attached_smrs = asset.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        // Without this length check, a prefab with no skinned renderer would make the index throw.
        var base_smr = attached_smrs.Length > 0 ? attached_smrs[0] : null;

        // もしスキンメッシュレンダラーが見つからなかったら、　キャンセル。
        if (base_smr == null) {
            // With no renderer the instance is destroyed and the request is left pending.
            GameObject.Destroy(asset);
            return;
        }

        // メッシュを親に入れ込む.
        base_smr.transform.SetParent(this.meshes_root, false);

        //もし、以前入手したスキンメッシュが存在したら、
        if (this.smrs[(int) cache_type] != null) {

            //削除しておく.
            GameObject old_obj = this.smrs[(int) cache_type].transform.gameObject;
            // The renderer previously held in this slot is destroyed, deferred to the end of the
            // frame by Destroy, so reloading a part replaces it.
            GameObject.Destroy(old_obj);
        }

        //リストに突っ込む.
        this.smrs[(int)cache_type] = base_smr;

        // The same bone remapping as the base: the part's mesh is bound to the shared skeleton so
        // it moves with the base.
        Transform[] affected_bones = SMRCombineTools.ResetBones(base_smr.bones, this.bones);

        //取ってきたボーンを突っ込んで
        base_smr.bones = affected_bones;

        // Bounds are recomputed every frame even when off screen; the base renderer does not get
        // this setting.
        base_smr.updateWhenOffscreen = true;

        // 初期は表示しないで.
        base_smr.enabled = false;

        // レイヤー設定.
        Layer.SetToGameObject(base_smr.gameObject, this.asigned_layer);


        // 銃口だったら.
        if (cache_type == PARTS_TYPE.Nozzle) {
            // Only the Nozzle prefab's child named muzzle is read; its local position is copied to
            // the shared muzzle transform, which keeps its earlier position if the child is
            // missing.
            Transform muzzle_transform = asset.transform.FindChild("muzzle");
            if (muzzle_transform != null) {
                // ローカルの位置を設定.
                this.muzzle.transform.localPosition = muzzle_transform.transform.localPosition;
            }
        }

        var callback = request_manager.GetCallBack(cache_type);

        // その時間が終わったら、コールバック呼ぶ.
        if (callback != null) {
            // The type argument here is always BLADE_TYPE.Buster, whatever the part; the base path
            // passes the blade type that was loaded.
            callback(BLADE_TYPE.Buster, this);
        }

        // 使わなくなったパラメーターを関係やめる.
        this.clear_async_load_param(cache_type);

        // ロード元を削除.
        GameObject.Destroy(asset);

        // ロードが終了しているハンドルは削除.
        this.list_loading_operation.RemoveAll(_a => _a == null || _a.IsDone);

    }

    /// <summary>
	/// 全てのパーツを削除する.
	/// </summary>
	public void DestroyAllParts() {
        //骨を削除.
        if (this.bones_root != null) {
            // Renderer objects sit under meshes_root and go with it; the field references
            // themselves are not cleared.
            GameObject.Destroy(this.bones_root.gameObject);
        }
        // 骨を削除.
        if (this.meshes_root != null) {
            GameObject.Destroy(this.meshes_root.gameObject);
        }

        // 銃口を削除.
        if (this.muzzle != null) {
            GameObject.Destroy(this.muzzle.gameObject);
        }

        // リソース解放
        foreach (var elem in this.loaded_resources) {
            // Each recorded holder is disposed and the list is emptied, so a second call does not
            // dispose them again.
            elem.Dispose();
        }
        this.loaded_resources.Clear();

        if (arms_motion != null) {
            arms_motion.Release();
        }

    }

    /// <summary>
	/// ベースプレファブのパスを取る.
	/// </summary>
	/// <param name="_type">ブレードのタイプ.</param>
    /// <param name="_is_red_core">赤い核か？.</param>
    /// <returns>プレファブのパス</returns>
    private static string get_base_prefab_path(BLADE_TYPE _type, bool _is_red_core) {

        // The path is made of this root, then a folder and prefab name per blade type, then a core
        // suffix.
        string path = "Arms/PredatorUnits/";

        switch (_type) {
            case BLADE_TYPE.Short:
                path += "Sword/P_Swd_001/Prefabs/P_Swd_001";
                break;
            case BLADE_TYPE.Long:
                path += "Sword/P_Swd_002/Prefabs/P_Swd_002";
                break;
            case BLADE_TYPE.Buster:
                path += "Sword/P_Swd_003/Prefabs/P_Swd_003";
                break;
            case BLADE_TYPE.Hammer:
                path += "Pole/P_Ple_001/Prefabs/P_Ple_001";
                break;
            case BLADE_TYPE.Spear:
                path += "Pole/P_Ple_002/Prefabs/P_Ple_002";
                break;
            case BLADE_TYPE.Scythe:
                path += "Scythe/P_Scy_001/Prefabs/P_Scy_001";
                break;
            // Any other blade type falls back to the first short sword prefab.
            default:
                path += "Sword/P_Swd_001/Prefabs/P_Swd_001";
                break;
        }

        // For example, Hammer with a red core gives
        // Arms/PredatorUnits/Pole/P_Ple_001/Prefabs/P_Ple_001_01, and Hammer without one ends in
        // _02.
        path += _is_red_core ? "_01" : "_02";

        return path;
    }

    /// <summary>
    /// パーツ達をスキンメッシュ化する.
    /// </summary>
    public void CombinePartsMeshes() {

        // 保存先を予め用意する.
        GameObject combine_renderer = new GameObject();
        // The combined output object sits under meshes_root; this needs meshes_root and bones_root
        // from a finished base load.
        combine_renderer.transform.parent = this.meshes_root;

        //結合する.
        SMRCombineTools.Combine(this.meshes_root, this.bones_root, combine_renderer);
    }


    /// <summary>
	/// アームズモーションを取得.
	/// </summary>
	/// <returns>アームズモーション.</returns>
	public ArmsMotion GetArmsMotion() {
        return this.arms_motion;
    }

    /// <summary>
    /// マズル位置を取得.
    /// </summary>
    /// <returns>マズル位置</returns>
    public Vector3 GetMuzzlePosition() {
        // Needs a finished base load, because muzzle is null until then and reading it would
        // throw.
        return this.muzzle.transform.localPosition;
    }

    /// <summary>
    /// マズルトランスフォームを取得.
    /// </summary>
    /// <returns>マズルのトランスフォーム</returns>
    public Transform GetMuzzleTransform() {
        return this.muzzle;
    }

    /// <summary>
	/// 再生成リクエストがあるか.
	/// </summary>
	/// <returns> 再生成リクエストがあるかどうか.</returns>
    public bool ExistChangeRequest(PARTS_TYPE _type) {
        // True from the moment a part is requested until its load callback completes, or until
        // CancelLoad clears it.
        return this.request_manager.isExist(_type);
    }

    public void SetVisible(bool _state) {

        // SMRSを生成していなかったら.
        if (this.smrs == null)
        {
            // Before the first base load there are no renderers to toggle.
            return;
        }

        // 表示してもいい状態であるかどうか.
        bool can_be_visible = _state && this.canBeVisible;

        foreach (var smr in this.smrs) {

            if (smr == null) {
                continue;
            }

            // 表示状態を設定する.
            smr.enabled = can_be_visible;

        }
    }

    /// <summary>
    /// ロードをキャンセルする.
    /// </summary>
    public void CancelLoad() {
        // ロード中をキャンセル
        for (int index = 0; index < this.list_loading_operation.Count; index++) {
            var op = this.list_loading_operation[index];
            if (op != null) {
                // Each pending load is cancelled and the list is cleared afterwards, so later
                // callbacks from these handles are not expected.
                op.Cancel();
            }
        }
        this.list_loading_operation.Clear();

        if (this.request_manager != null) {
            // All four requests are dropped so that ExistChangeRequest returns false; parts
            // already built are not touched.
            this.request_manager.RemoveRequest(PARTS_TYPE.Base);
            this.request_manager.RemoveRequest(PARTS_TYPE.Blade);
            this.request_manager.RemoveRequest(PARTS_TYPE.Nozzle);
            this.request_manager.RemoveRequest(PARTS_TYPE.Shield);
        }
    }


}
