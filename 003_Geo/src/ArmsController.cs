/*
 * Owns the arm GameObject of a player model and drives its ArmsStructure, which loads the base and
 * then the blade, nozzle and shield models asynchronously, and the ArmsMotion obtained from it for
 * forms, gimmicks and shots. SetArmsBase starts a base load. callback_finish_set_base then
 * requests each part from the model IDs kept in AttachedPartsIDs and sets up motion and shadows,
 * and callback_finish_set_part applies visibility once a part is in place. Form and visibility
 * requests that arrive before loading ends are held in the reserved fields and applied by these
 * callbacks, so callers may issue them while loads are still running.
 */
using System;


using Geo.Common;

using ArmsPartsType = ArmsStructure.PARTS_TYPE;

using Geo.Common.GameParameter;

public class ArmsController : IArmsController, IPlayerOperationUnit
{
    /// <summary>
    /// Fallback model IDs per weapon type, used when the constructor is asked for defaults; each
    /// getter returns -1 for a type it does not list.
    /// </summary>
    private class DefalutModelID
    {
        private const int ShortBlade         = 101000101;
        private const int BusterBlade        = 102000101;
        private const int BoostHammer        = 103000101;
        private const int LongBlade          = 102000101;
        private const int ChargeSpear        = 105000101;
        private const int VariantScythe      = 106000101;
        
        private const int Sniper             = 201000101;
        private const int Assault            = 202000101;
        private const int Blast              = 203000101;
        private const int Shotgun            = 204000101;

        
        private const int BucklerShield      = 301000101;
        private const int Shield             = 302000101;
        private const int TowerShield        = 303000101;


        public static int GetBladeID(BLADE_TYPE _blade_type)
        {
            switch(_blade_type)
            {
                case BLADE_TYPE.Short:  return ShortBlade;
                case BLADE_TYPE.Long:   return LongBlade;
                case BLADE_TYPE.Buster: return BusterBlade;
                case BLADE_TYPE.Hammer: return BoostHammer;
                case BLADE_TYPE.Spear:  return ChargeSpear;
                case BLADE_TYPE.Scythe: return VariantScythe;
            }
            
            return -1; 
        }

        public static int GetGunID(GUN_TYPE _gun_type)
        {
            switch(_gun_type)
            {
                case GUN_TYPE.Sniper: return Sniper;
                case GUN_TYPE.Assault: return Assault;
                case GUN_TYPE.Bluster: return Blast;
                case GUN_TYPE.ShotGun: return Shotgun;
            }
            
            return -1; 
        }

        public static int GetShieldID(SHIELD_TYPE _shield_type)
        {
            switch(_shield_type)
            {
                case SHIELD_TYPE.Buckler:     return BucklerShield;
                case SHIELD_TYPE.Shield:      return Shield;
                case SHIELD_TYPE.TowerShield: return TowerShield;
            }
            
            return -1; 
        }
    }

    private UnityEngine.GameObject              arms_object;
    private ArmsStructure                       arms_structure;
    private ArmsMotion                        arms_motion;
    private bool                                use_area_shadow;
    private Layer.Type                          layer_type = Layer.Type.Player;
    private FieldObjectId                       field_object_id;
    private System.Action<FieldObjectId>        callback_visible;
    private AreaShadowBridge                    area_shadow_bridge;
    
    /// <summary>
    /// Last requested model ID per part, indexed by the PARTS_TYPE value, which relies on those
    /// values running from 0 upward; a base rebuild re-requests every part from this array.
    /// </summary>
    private int[] AttachedPartsIDs = new int[Enum.GetValues(typeof(ArmsPartsType)).Length];


    /// <summary>
    /// Form saved before a base rebuild and restored in callback_finish_set_base.
    /// </summary>
    private ArmsMotion.ARMS_FORM last_form = ArmsMotion.ARMS_FORM.None;
    /// <summary>
    /// Form requested while no motion existed; whichever load callback runs next applies it and
    /// clears it.
    /// </summary>
    private ArmsMotion.ARMS_FORM target_form_after_part_change = ArmsMotion.ARMS_FORM.None;
    private bool is_reserved_form_change = false;

    private bool current_visible_state;
    
    /// <summary>
    /// Set when SetVisible arrives before the base is set; callback_finish_set_part then moves
    /// reserved_visible_state into current_visible_state.
    /// </summary>
    private bool is_reserving_set_visible = false;
    private bool reserved_visible_state;
    

    /// <summary>
    /// The arm object is parented before anything loads. Without _set_default no structure is
    /// created, so until SetArmsBase runs, ChangeArmsPart returns without recording anything and
    /// SetVisible only reserves its state.
    /// </summary>
    public ArmsController(UnityEngine.Transform _parent, BLADE_TYPE _type, bool _set_default, bool _use_area_shadow, FieldObjectId _field_object_id, bool _is_red_core, Action<FieldObjectId> _callback)
    {
        this.arms_object = new UnityEngine.GameObject("Arms_Object");
        this.SetArmsTransform(_parent);
        this.use_area_shadow = _use_area_shadow;
        
        if (_set_default)
        {
            // Defaults are the blade for _type, the Sniper gun and the standard Shield; they are
            // recorded before SetArmsBase so that its callback can attach them.
            AttachedPartsIDs[(int)ArmsPartsType.Blade] = DefalutModelID.GetBladeID(_type);
            AttachedPartsIDs[(int)ArmsPartsType.Nozzle] = DefalutModelID.GetGunID(GUN_TYPE.Sniper);
            AttachedPartsIDs[(int)ArmsPartsType.Shield] = DefalutModelID.GetShieldID(SHIELD_TYPE.Shield);
            // 最初の時だけセット
            this.SetArmsBase(_type, _is_red_core);
        }
        this.field_object_id = _field_object_id;
        this.callback_visible = _callback;
    }

    public OperationUnitType OperationUnitType { get { return OperationUnitType.ArmsController; } }
    public bool IsPublic { get { return true; } }

    public void SetReferences()
    {
    }


    /// <summary>
    /// 腕部品のマズルポジションを返します
    /// </summary>
    public UnityEngine.Vector3 muzzle { get; private set; }
    /// <summary>
    /// 表示可能かどうかを返します
    /// </summary>
    public bool isCanVisible
    { 
        get
        {
            // All four conditions must hold: motion and structure both exist, and both report that
            // they can be shown.
            return null != this.arms_motion
                    && this.arms_motion.isCanVisible
                    && (this.arms_structure!=null)
                    && this.arms_structure.canBeVisible;
        }
    }
    public IAreaShadowUser areaShadowUser { get { return this.area_shadow_bridge; } }

    /// <summary>
    /// 腕オブジェクトのTransformを設定します
    /// </summary>
    /// <param name="_transform"></param>
    public void SetArmsTransform(UnityEngine.Transform _transform)
    {
        // SetParent with false keeps the local values, and the lines below reset them so the arm
        // sits exactly on the parent.
        this.arms_object.transform.SetParent(_transform, false);
        this.arms_object.transform.localPosition = UnityEngine.Vector3.zero;
        this.arms_object.transform.localRotation = UnityEngine.Quaternion.identity;
        this.arms_object.transform.localScale = UnityEngine.Vector3.one;
        // Cancels the parent's world scale using only its x component: a lossy x of 2 gives a
        // local scale of 0.5 on every axis, bringing world x back to 1, while a lossy x of 0
        // collapses the object to zero scale.
        float localScaleX = this.arms_object.transform.lossyScale.x;
        this.arms_object.transform.localScale = localScaleX != 0.0f ? ((1.0f / localScaleX) * UnityEngine.Vector3.one) : UnityEngine.Vector3.zero;
    }
    

    /// <summary>
    /// 範囲影処理の設定をする
    /// </summary>
    private void setup_area_shadow_settings()
    {
        if (!this.use_area_shadow)
        {
            return;
        }

        // The bridge is created once per controller and refreshed after every load, because new
        // parts bring new renderers.
        if (this.area_shadow_bridge == null)
        {
            this.area_shadow_bridge = new AreaShadowBridge(this.arms_object);
        }

        this.area_shadow_bridge.RefleshAttachRenderer();
    }


    /// <summary>
    /// レイヤーをセットします
    /// </summary>
    /// <param name="_type"></param>
    public void SetLayerType(Layer.Type _type)
    {
        if (null != this.arms_structure)
        {
            this.arms_structure.SetAsignedLayer(_type);
        }
        // Kept so that a structure built later in SetArmsBase gets the same layer.
        this.layer_type = _type;
    }

    /// <summary>
    /// 腕スクリプトのActivationを操作します
    /// </summary>
    /// <param name="_is_active"></param>
    public void SetActive(bool _is_active)
    {
        this.arms_object.SetActive(_is_active);
    }


    /// <summary>
    /// 腕オブジェクトにデフォルトのステートを設定します
    /// </summary>
    /// <param name="_arms_form"></param>
    /// <param name="_offset"></param>
    public void SetDefaultState(ArmsMotion.ARMS_FORM _arms_form, UnityEngine.Transform _offset)
    {
        // Visibility is forced on only when PlayerController.IsVisibleMySelf allows it; the form
        // may be reserved if motion has not loaded yet.
        if (PlayerController.IsVisibleMySelf())
        {
            this.SetVisible(true);
        }
        
        this.ChangeArmsFormDirectly(_arms_form);
        this.SetArmsTransform(_offset);
    }

    /// <summary>
    /// 腕部品を設定します
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_is_red_core"></param>
    public void SetArmsBase(BLADE_TYPE _type, bool _is_red_core)
    {
        if (arms_structure != null)
        {
            // A base load already in progress wins, and this call is ignored rather than
            // restarting it.
            if (this.arms_structure.ExistChangeRequest(ArmsPartsType.Base))
            {
                return;
            }
            
            if (this.arms_motion != null)
            {
                // The current form is saved so the rebuilt arm returns to the same shape.
                this.last_form = arms_motion.currentForm;
            }

            this.arms_structure.DestroyAllParts();
            this.arms_structure = null;
        }

        this.arms_structure = new ArmsStructure();
        // The base loads asynchronously; parts, motion and shadows are set up later in
        // callback_finish_set_base.
        this.arms_structure.SetArmsBasePart(_type, _is_red_core, this.arms_object.transform, this.callback_finish_set_base);
        this.arms_structure.SetAsignedLayer(this.layer_type);
    }

    private void callback_finish_set_base(BLADE_TYPE _type, ArmsStructure _arms_structure)
    {
        // Returns if the structure was removed while the base was loading.
        if (this.arms_structure == null)
        {
            return;
        }
        
        // Re-requests all three parts from the stored IDs, which covers the defaults and any IDs
        // recorded while the base was loading.
        this.ChangeArmsPart(ArmsPartsType.Blade, AttachedPartsIDs[(int)ArmsPartsType.Blade]);
        this.ChangeArmsPart(ArmsPartsType.Nozzle, AttachedPartsIDs[(int)ArmsPartsType.Nozzle]);
        this.ChangeArmsPart(ArmsPartsType.Shield, AttachedPartsIDs[(int)ArmsPartsType.Shield]);
        
        this.arms_motion = arms_structure.GetArmsMotion();
        if (this.arms_motion != null) 
        {
            this.arms_motion.Init(_type, this.callback_finish_arms_motion_init);
            this.arms_motion.PlayDefaultMotion();
        }
        
        // The saved form is applied first and a reserved form afterwards, so a request made during
        // loading overrides the pre-rebuild form.
        this.ChangeArmsFormDirectly(this.last_form);

        this.setup_area_shadow_settings();

        if (this.is_reserved_form_change)
        {
            this.ChangeArmsFormDirectly(this.target_form_after_part_change);
            this.clear_reserve_forme_change_state ();
        }
    }

    /// <summary>
    /// 腕部品を設定します
    /// </summary>
    /// <param name="_parts_type"></param>
    /// <param name="_model_id"></param>
    public void ChangeArmsPart(ArmsPartsType _parts_type, int _model_id)
    {
        if (arms_structure == null)
        {
            return;
        }

        // The ID is recorded before the load checks. While the base is still loading the request
        // is kept, and callback_finish_set_base issues it later; when a change for this part is
        // already pending, only the ID is updated.
        AttachedPartsIDs[(int)_parts_type] = _model_id;
        
        
        if (!arms_structure.isSetBase)
        {
            return;
        }
        
        if (this.arms_structure.ExistChangeRequest(_parts_type))
        {
            return;
        }
        
        string path = string.Empty;
        // When no model path is found for the ID, the part is left as it is.
        if (!Singleton<PlayerEquipModelDataManager>.Instance.GetModelPath(_model_id, out path))
        {
            return;
        }
        
        string attach_partss_node_name = string.Empty;
        // No attach node name is given, and completion comes back through
        // callback_finish_set_part.
        this.arms_structure.SetArmsPart(_parts_type, path, attach_partss_node_name, this.callback_finish_set_part);
    }

    /// <summary>
    /// 腕の構築をキャンセル
    /// </summary>
    public void CancelStructure()
    {
        if (this.arms_structure==null)
        {
            return;
        }
        
        this.arms_structure.CancelLoad();
    }
    
    private void callback_finish_set_part(BLADE_TYPE _type, ArmsStructure _arms_structure)
    {
        this.setup_area_shadow_settings();

        // A visibility request made before the base was set is promoted to the current state here.
        if (this.is_reserving_set_visible)
        {
            this.current_visible_state = this.reserved_visible_state;
            this.is_reserving_set_visible = false;
        }
        
        if (PlayerController.IsVisibleMySelf())
        {
            this.SetVisible(this.current_visible_state);
        }

        if (this.is_reserved_form_change)
        {
            this.ChangeArmsFormDirectly(this.target_form_after_part_change);
            this.clear_reserve_forme_change_state ();
        }
                
        // With a callback, the owner decides visibility for this field object; without one, the
        // stored state is applied regardless of IsVisibleMySelf.
        if (this.callback_visible != null)
        {
            this.callback_visible(this.field_object_id);
        }
        else
        {
            this.SetVisible(this.current_visible_state);
        }
    }
    

    private void reserve_form_change(ArmsMotion.ARMS_FORM _form)
    {
        this.is_reserved_form_change = true;
        this.target_form_after_part_change = _form;
    }
    
    private void clear_reserve_forme_change_state()
    {
        this.is_reserved_form_change = false;
        this.target_form_after_part_change = ArmsMotion.ARMS_FORM.None;
    }

    /// <summary>
    /// 腕の形状を変形します
    /// </summary>
    /// <param name="_form">形状.</param>
    /// <param name="_speed">speed.</param>
    public void ChangeArmsForm(ArmsMotion.ARMS_FORM _form, float _speed = 1.0f)
    {
        if (this.arms_motion == null)
        {
            return;	
        }

        ArmsMotion.ARMS_FORM current_form = this.arms_motion.currentForm;
        // From Gimmick_end the arm always goes to Gimmick_begin first, whatever form was
        // requested; unlike ChangeArmsFormDirectly, nothing is reserved when motion is missing.
        if (current_form == ArmsMotion.ARMS_FORM.Gimmick_end)
        {
            this.arms_motion.ChangeForm(ArmsMotion.ARMS_FORM.Gimmick_begin, _speed);
        }
        else
        {
            this.arms_motion.ChangeForm(_form, _speed);
        }
    }
    /// <summary>
    /// 形状変形アニメーションの再生速度を設定します
    /// </summary>
    /// <param name="_speed">Speed.</param>
    public void SetChangeFormAnimationSpeed(float _speed)
    {
        if (this.arms_motion == null)
        {
            return;	
        }

        this.arms_motion.SetChangeFormSpeed(_speed);
    }
    /// <summary>
    /// 盾のガード中の形状変形をキャンセルします
    /// </summary>
    public void CancelGuard()
    {
        if (null == this.arms_motion)
        {
            return;
        }
        
        this.arms_motion.CancelGuard();
    }

    /// <summary>
    /// 現在の盾の方向を返します
    /// </summary>
    /// <returns></returns>
    public GuardLevel CurrentShieldMotionType(SHIELD_TYPE _type)
    {
        if (this.arms_motion != null)
        {
            return this.arms_motion.CurrentShieldMotionType(_type);
        }
        // Normal is the fallback before motion exists.
        return GuardLevel.Normal;
    }


    /// <summary>
    /// 腕を直接指定の形状にします
    /// </summary>
    /// <param name="_form">形状の名前.</param>
	public void ChangeArmsFormDirectly(ArmsMotion.ARMS_FORM _form)
	{
        // 非同期で出てくるのでモーション読み込みしてない場合があります
        if (this.arms_motion == null)
        {
            // Motion arrives asynchronously with the base, so the form is stored and applied by
            // the next load callback.
            this.reserve_form_change(_form);
        }
        else
        {
            this.arms_motion.ChangeFormDirectly(_form);
        }
	}
    
    /// <summary>
    /// アラガミの噛み付きアクションを実行します
    /// </summary>
    public void PlayArmsEatMotion(ActionControl.EAT_PART _part)
    {
        if (this.arms_motion == null)
        {
            return;
        }
        
        this.arms_motion.PlayEatMotion (_part);
    }
    /// <summary>
    /// 武器のギミックを展開登録
    /// </summary>
    /// <param name="_type"></param>
    public void ExpandArmsGimmick(BLADE_TYPE _type, float _speed = 1.0f)
    {
        if (this.arms_motion == null)
        {
            return;
        }
        
        // The flag selects the direction: false expands here, and RevertArmsGimmick passes true to
        // retract.
        this.arms_motion.PlayArmsGimmick (_type, false, _speed);
    }
    /// <summary>
    /// 武器のギミックを収縮
    /// </summary>
    /// <param name="_type"></param>
    public void RevertArmsGimmick(BLADE_TYPE _type, float _speed = 1.0f)
    {
        if (this.arms_motion == null)
        {
            return;
        }
        
        this.arms_motion.PlayArmsGimmick (_type, true, _speed);
    }
    /// <summary>
    /// アラガミ弾を撃つ
    /// </summary>
    public void PlayAragamiShootMotion()
    {
        if (this.arms_motion == null)
        {
            return;
        }
        
        this.arms_motion.PlayAragamiShoot ();
    }
    /// <summary>
    /// 弾かれを撃つ
    /// </summary>
    public void PlayBlowBackShootMotion()
    {
        if (this.arms_motion == null)
        {
            return;
        }
        
        this.arms_motion.PlayBlowBackShoot ();
    }
    
    /// <summary>
    /// 盾の形状を取得します
    /// </summary>
    /// <returns>盾の形状.</returns>
    public ArmsMotion.ARMS_FORM GetCurrentForm()
    {
        if (this.arms_motion == null)
        {
            // Returns None until motion is loaded.
            return ArmsMotion.ARMS_FORM.None;
        }

        return this.arms_motion.currentForm;
    }


    /// <summary>
    /// 見える状態にするかどうかを設定します
    /// </summary>
    /// <param name="_visible"></param>
    public void SetVisible(bool _visible)
    {
        // Before the base is set, the structure is kept hidden and the request is stored;
        // callback_finish_set_part applies it later.
        if ((arms_structure == null) || (this.arms_structure==null) || (!this.arms_structure.isSetBase))
        {
            if (this.arms_structure != null)
            {
                this.arms_structure.SetVisible(false);
            }
            this.is_reserving_set_visible = true;
            this.reserved_visible_state = _visible;
            return;
        }

        this.current_visible_state = _visible;
        this.arms_structure.SetVisible(_visible);

        // Showing the arm also restarts its default motion.
        if (_visible && this.arms_motion != null)
        {
            this.arms_motion.PlayDefaultMotion();
        }
    }

    /// <summary>
    /// 銃のマズルではなくオフセットの位置
    /// </summary>
    /// <returns></returns>
    public UnityEngine.Transform GetMuzzleTransform()
    {
        // Returns null until a structure exists.
        return (this.arms_structure!=null) ? this.arms_structure.GetMuzzleTransform() : null;
    }

    /// <summary>
    /// 壊す
    /// </summary>
    public void Destroy()
    {
        if (this.arms_structure != null)
        {
            this.arms_structure.DestroyAllParts();
        }

        if (this.arms_motion != null)
        {
            this.arms_motion.Release ();
        }
    }
    
    /// <summary>
    /// アーム側のロード完了通知を受け取った際に呼びだされるコールバック
    /// </summary>
    private void callback_finish_arms_motion_init()
    {
        // Once motion init completes, the current visibility is applied to the structure again.
        if (arms_structure != null)
        {
            arms_structure.SetVisible(this.current_visible_state);
        }
    }
}
