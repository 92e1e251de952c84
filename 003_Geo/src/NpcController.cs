/*
 * Drives one NPC from master data to a visible, animated, collidable object. Start hides the
 * skinned mesh and makes a hidden shadow. SetNpcData places the NPC and arms a resource state
 * machine. Update then advances that machine once per frame before updating the mannequin's
 * motion. The machine requests the default and talk motions, waits for loading, and shows the mesh
 * and shadow only once animation 0 is playing. IsHit tests a horizontal circle and then a
 * forward-facing sector, and Clear releases what this NPC holds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NPCのコントローラー.
/// </summary>
public class NpcController : MonoBehaviour
{
	/// <summary>
	/// Cast to int, these become animation ids. Default = 0 and Talk = 1 match the ids paired with
	/// the names in request_load_animation_resources.
	/// </summary>
	public enum NpcMotionType
	{
		Default,
		Talk
	}


	/// <summary>
	/// Only SetNpcData moves the state out of NONE. Each later step is taken in
	/// update_state_resource and ends at COMPLETE.
	/// </summary>
	private enum StateResource
	{
		NONE,
		LOAD_MOTION,
		WAITING_LOAD_MOTION,
		ENABLED_RENDERER,
		COMPLETE,
	}

	/// <summary>
	/// This is the shadow's local Y under the NPC, applied after parenting.
	/// </summary>
	private const float SHADOW_OFFSET_FLOOR_Y = 1.26f;

	private Puppeteer puppeteer;
	private string resource_path;
	private string motion_name_default;
	private string motion_name_talk;
	/// <summary>
	/// This only matters if it is set before Start, because the shadow is created only there.
	/// </summary>
	private bool enable_shadow = true;
	private PlayerMannequin player_mannequin;
	private float collision_radius;
	private float collision_angle;
	private StateResource state_resource = StateResource.NONE;
	private SkinnedMeshRenderer skinned_mesh_renderer;
	private ResourceHolder prefab_resource = null;
	private GameObject shadow_obj = null;
	/// <summary>
	/// SetNpcVoiceIds replaces this list, and Clear unloads each id in it.
	/// </summary>
	private List<int> list_loading_npc_voice_ids = new List<int>();


	/// <summary>
	/// 影を無効にする. デフォルトは有効.
	/// </summary>
	/// <param name="_b_enable">If set to <c>true</c> b enable.</param>
	public void SetEnableDefaultShadow(bool _b_enable) {
		enable_shadow = _b_enable;
	}


	private void Awake() {
		AreaShadowReceiver.SetupAreaShadowSettings(gameObject);
	}

	private void Start()
	{
		// Puppeteerを取得
		this.puppeteer = this.gameObject.GetComponentWithAdd<Puppeteer>();

		// プレイヤー状態管理となるマネキン化
		this.player_mannequin = new PlayerMannequin(this.transform);

		// Startの時点でアクティブになっている必要あり(これ呼ばないと、そもそもマネキン化True→前回がPlay時なら、Playを実行してくれない場合がある)
		this.player_mannequin.SetActiveState(true);

		// 最初は非表示にする
		this.skinned_mesh_renderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		// With no skinned mesh, the renderer is never hidden and no shadow is created.
		if (this.skinned_mesh_renderer != null)
		{
			this.skinned_mesh_renderer.enabled = false;

			// 影を設定
			if (this.enable_shadow && SingletonDeletableMonoBehaviour<ShadowManager>.IsEntityInstance) {
				this.shadow_obj = SingletonDeletableMonoBehaviour<ShadowManager>.Instance.CreateShadow();
				Layer.SetToGameObject (this.shadow_obj, Layer.Type.Player_Equip_Lighting);
				this.shadow_obj.transform.localPosition = this.transform.position;
				this.shadow_obj.transform.SetParent (this.transform);
				// This local offset overrides the position set just before parenting.
				this.shadow_obj.transform.localPosition = new Vector3(0f, NpcController.SHADOW_OFFSET_FLOOR_Y, 0f);
				this.shadow_obj.SetActive (false);
			}
		}
	}


	/// <summary>
	/// The prefab handle is nulled after Dispose, so a second call does not dispose it again.
	/// </summary>
	public void Clear()
	{
		if (this.prefab_resource != null) {
			this.prefab_resource.Dispose ();
			this.prefab_resource = null;
		}

		if( null != this.puppeteer ) {
			this.puppeteer.Release();
		}

		foreach (int voice_id in this.list_loading_npc_voice_ids) {
			SingletonMonoBehaviour<SoundManager>.Instance.Unload2dVoice (voice_id, voice_id);
		}

		if (null != this.shadow_obj) {
			Object.Destroy (this.shadow_obj);
		}
	}

	// NPCのデータ（位置・向き）をセット
	public void SetNpcData(Geo.MasterData.NpcData _npc_data)
	{
		// Rotation is applied about world Y only.
		this.transform.position = new Vector3 (_npc_data.PositionX, _npc_data.PositionY, _npc_data.PositionZ);
		this.transform.rotation = Quaternion.AngleAxis (_npc_data.RotationAngle, Vector3.up);
		this.collision_radius = _npc_data.CollisionRadius;
		this.collision_angle = _npc_data.CollisionAngle;

		// AnimationResourcesを設定
		this.resource_path = "Character/NPC/" + _npc_data.PathRoot + "/Motion/";
		this.motion_name_default = _npc_data.MotionNameDefault;
		this.motion_name_talk = _npc_data.MotionNameTalk;

		// モーションのリソース読み込み要求
		this.state_resource = StateResource.LOAD_MOTION;
	}

	// Animation resources 読み込み
	private void request_load_animation_resources() {

		// アニメーションリソース名の指定
		AnimationNamesPair[] animation_names_pairs =
			new AnimationNamesPair[]{
				new AnimationNamesPair( this.motion_name_default ),
				new AnimationNamesPair( this.motion_name_talk )
			};

		// アニメーションIDの指定
		int[] animation_ids = new int[] { 0, 1 };

		// Ids and names pair by array position: id 0 is the default motion and id 1 is the talk
		// motion.
		this.puppeteer.LoadAnimationResources (animation_ids, animation_names_pairs, this.resource_path);
	}

	//NPCの会話音声データのセット
	public void SetNpcVoiceIds(List<int> _list_npc_voice_ids)
	{
		// The caller's list object is kept as-is, not copied, so Clear unloads whatever it holds.
		this.list_loading_npc_voice_ids = _list_npc_voice_ids;
	}


	// モーション再生
	public void PlayMotion(NpcMotionType _motion_type, bool _is_loop) {
		if (_is_loop) {
			player_mannequin.PlayLoopMotion ((int)_motion_type, 1f, -1f);
		}
		else {
			player_mannequin.PlayMotion ((int)_motion_type, 1f);
		}
	}

	// 会話処理
	public void Talk(int _npc_id)
	{
		// The talk motion plays once, then TalkManager is switched into talk mode for this id.
		this.PlayMotion (NpcMotionType.Talk, false);
		SingletonDeletableMonoBehaviour<TalkManager>.Instance.SetTalkMode (_npc_id);
	}

	private void Update()
	{
		// The resource state advances before the mannequin updates its motion in the same frame.
		this.update_state_resource ();
		if (this.player_mannequin != null) {
			this.player_mannequin.UpdateMotion ();
		}
	}


	private void update_state_resource() {

		switch (this.state_resource) {
		case StateResource.NONE:
			break;

		case StateResource.LOAD_MOTION:
			// The puppeteer is assigned in Start. If SetNpcData runs earlier, the state stays in
			// LOAD_MOTION until the puppeteer exists.
			if (null != this.puppeteer) {
				this.request_load_animation_resources ();
				this.state_resource = StateResource.WAITING_LOAD_MOTION;
			}
			break;

		// モーション読み込み待ち
		case StateResource.WAITING_LOAD_MOTION:
			// This is polled every frame until the puppeteer reports that loading has finished.
			if (this.puppeteer.finishLoadingResoueces) {
				// NOTE 怖いので一回
				this.puppeteer.SetDefaultAnimationID(0);
				this.state_resource = StateResource.ENABLED_RENDERER;
			}
			break;

		// モーションを生成したので、表示する
		case StateResource.ENABLED_RENDERER:

			// 0フレ目は動いていないポーズ状態なのを見られないように待つ
			if (! this.puppeteer.IsPlaying (0))
				break;

			if (this.skinned_mesh_renderer != null) {
				if (!this.skinned_mesh_renderer.enabled) {
					this.skinned_mesh_renderer.enabled = true;
				}
				if (null != this.shadow_obj && (! this.shadow_obj.activeSelf)) {
					this.shadow_obj.SetActive (true);
				}
			}
			// COMPLETE is reached even without a skinned mesh, in which case nothing is shown.
			this.state_resource = StateResource.COMPLETE;
			break;

		case StateResource.COMPLETE:
			break;
		}
	}


    #region 当たり判定

    // 当たり判定
    // 今のとこぶつかっているかどうかしか判定してない
    // _target_radiusは_target_objectの当たり判定半径
    public bool IsHit(GameObject _target_object, float _target_radius)
    {
        // 半径のチェック
        bool check_radius = this.check_radius(_target_object, _target_radius);
        // The angle is checked only for targets already within the combined radius.
        if(false == check_radius)
        {
            // 当たってないと判断
            return false;
        }

        // 角度のチェック
        bool check_angle = this.check_angle(_target_object);
        if (false == check_angle)
        {
            // 当たってないと判断
            return false;
        }

        return true;
    }

    // prefabハンドルのセッター
	public void SetPrefabResource(ResourceHolder _prefab_resource) {
		this.prefab_resource = _prefab_resource;
	}

    // 円の半径のチェック
    private bool check_radius(GameObject _target_object, float _target_radius)
    {
        // 高さ無視したいので、取得するのはx,zのみ
        Vector3 npc_xz_pos = this.transform.position;
        Vector3 target_xz_pos = _target_object.transform.position;
        // Zeroing Y makes the distance horizontal. Example: NPC at (0,0,0) and target at (3,5,4)
        // gives 5, which is a hit if the two radii sum to at least 5.
        npc_xz_pos.y = target_xz_pos.y = 0.0f;

        // NPCから対象物までのベクトル（高さ無視）
        float npc_to_target_dist = Vector3.Magnitude(target_xz_pos - npc_xz_pos);

        // NPCの半径+対象物の半径以下だったら当たってる
        if (npc_to_target_dist <= (this.collision_radius + _target_radius))
        {
            return true;
        }

        return false;
    }

    // 円の角度のチェック
    private bool check_angle(GameObject _target_object)
    {
		if( null == _target_object ) {
			return false;
		}

		Vector3 target_up_vector = (_target_object.transform.position - transform.position ).normalized;
		Vector3 this_forward_vector = transform.forward;

		float dot = Vector3.Dot ( target_up_vector, this_forward_vector );
		// Acos returns 0 to π, converted here to degrees. The sector is centered on forward, so a
		// collision_angle of 90 accepts targets within 45° on either side.
		float angle_of_difference = Mathf.Acos (dot) * 180.0f / Mathf.PI;

		// 判定に使用する扇型の角度
		if (angle_of_difference <= ( this.collision_angle / 2.0f)) {
			return true;
		}

        return false;
    }

    #endregion
}
