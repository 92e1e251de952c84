/*
 * Builds a player's skinned avatar out of separately loaded parts and keeps them all bound to one
 * skeleton. AttachTarget or AttachTargetAPC comes first: it records the bone array and mesh root
 * and binds renderers already under that root into slots, by name or by order. ChangeAvatarLooks
 * and ChangeAvatarEquip then request prefabs asynchronously and tag each request with its slot's
 * enum value. The load callbacks move the prefab's renderers under the root, replace the slot's
 * old renderer, remap bones and apply the shared property block and layer. Visibility, the hair
 * pattern, the layer and the colour block are held as state and reapplied to bound slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Geo.Common;
using Geo.ClientData;
using TypeGLOBAL;

public partial class CharacterModelStructure
{
    private static class DefaultAvatarSetting
    {
        public const int TopsIdMale = 702000101;
        public const int TopsIdFeMale = 702000201;
        public const int BottomsIdMale = 703000101;
        public const int BottomsIdFeMale = 703000201;
    }
    //
    //base info
    //
    private const string MESH_NAME_FACE = "Face";
    private const string MESH_NAME_HAIR_A = "Hair_A";
    private const string MESH_NAME_HAIR_B = "Hair_B";
    private const string MESH_NAME_HAIR_C = "Hair_C";
    
    private const string MESH_NAME_HEAD = "Head";
    private const string MESH_NAME_TOPS = "Top";
    private const string MESH_NAME_BOTTOMS = "Bottom";
    private const string MESH_NAME_ACCESSORY1 = "Accesory1";
    private const string MESH_NAME_ACCESSORY2 = "Accesory2";
    private const string MESH_NAME_ACCESSORY3 = "Accesory3";
    private const string MESH_NAME_ACCESSORY4 = "Accesory4";
    
    /// <summary>
    /// Set only by AttachTargetAPC; it lets isVisible skip the requirement that tops, bottoms, face
    /// and all three hair slots are bound.
    /// </summary>
    private bool isApc;

    //
    //inner class
    //
    private enum LooksAvatarSMRType : int
    {
        Face,
        Hair_A,
        Hair_B,
        Hair_C
    }

    //
    //refarence targets
    //
    private Transform[] player_bones;
    private Transform avatar_mesh_root;
    /// <summary>
    /// One slot per GameParameter.AvatarType, indexed by the type cast to int and sized from the
    /// enum's member count.
    /// </summary>
    private SkinnedMeshRenderer[] avatar_equip_smrs = new SkinnedMeshRenderer[System.Enum.GetValues(typeof(GameParameter.AvatarType)).Length];
    /// <summary>
    /// Face and hair A/B/C renderers, indexed by LooksAvatarSMRType.
    /// </summary>
    private SkinnedMeshRenderer[] avatar_looks_smrs = new SkinnedMeshRenderer[System.Enum.GetValues(typeof(LooksAvatarSMRType)).Length];
    /// <summary>
    /// One block holding skin, hair and eye colours, shared by every bound renderer; a colour
    /// change reaches a renderer only when the block is set on it again.
    /// </summary>
    private MaterialPropertyBlock material_property_block = new MaterialPropertyBlock();
    /// <summary>
    /// Starts as Layer.Type.Invalid; renderers that load later take whatever layer is stored here
    /// at that moment.
    /// </summary>
    private Layer.Type asigned_layer;
    private bool requested_visible_state;
    /// <summary>
    /// Which hair meshes the worn head item leaves visible; set when a head item is requested and
    /// reset to ABC by SetDefaultAvatar or by removing the head item.
    /// </summary>
    private PlayerEquipModelDataManager.HairVisiblePatarn hair_visible_patarn;
    private ChangeLooks on_finish_changing_looks;
    private ChangeAvatar on_finish_changing_avatar;
    /// <summary>
    /// Holders of prefabs that were actually placed, kept until ReleaseAvatarEquipResources
    /// disposes them; failed loads are never added.
    /// </summary>
    private List<ResourceHolder> loaded_resources = new List<ResourceHolder>();

    //
    //member variables
    //
    private readonly int property_id_skin = Shader.PropertyToID("_SkinBaseColor");
    private readonly int property_id_hair = Shader.PropertyToID("_HairBaseColor");
    private readonly int property_id_eye = Shader.PropertyToID("_EyeBaseColor");

    /// <summary>
    /// Index order matches LooksAvatarSMRType, so set_avatar_looks can name a face renderer from
    /// index 0 and the i-th hair renderer from index i + 1.
    /// </summary>
    private readonly string[] MeshNamesLooks = {
        MESH_NAME_FACE,
        MESH_NAME_HAIR_A,
        MESH_NAME_HAIR_B,
        MESH_NAME_HAIR_C,
    };

    /// <summary>
    /// Indexed by AvatarType value; entry 0 is empty and try_get_AvatarType starts at 1, so no
    /// renderer name ever maps to that type.
    /// </summary>
    private readonly string[] MeshNamesAvatarEquip = {
        string.Empty,
        MESH_NAME_HEAD,
        MESH_NAME_TOPS, MESH_NAME_BOTTOMS,
        MESH_NAME_ACCESSORY1, MESH_NAME_ACCESSORY2, MESH_NAME_ACCESSORY3, MESH_NAME_ACCESSORY4 };

    /// <summary>
    /// Pending looks loads by kickback id. An id is added per request, so two requests for the same
    /// slot leave two entries and isLoadAvaterLooks stays true until both callbacks have run.
    /// </summary>
    private List<int> list_requst_looks_load = new List<int>();
    /// <summary>
    /// Pending equip loads keyed by AvatarType value, kept the same way as the looks list.
    /// </summary>
    private List<int> list_requst_equip_load = new List<int>();

    //
    //properties
    //
    public bool canBeVisible
    {
        get
        {
            // Six slots are required: tops, bottoms, face and all three hair meshes; head and
            // accessories are optional. Unity's null check also counts a destroyed renderer as
            // missing.
            bool is_ok = avatar_equip_smrs[(int)GameParameter.AvatarType.Tops] != null &&
                avatar_equip_smrs[(int)GameParameter.AvatarType.Bottoms] != null &&
                avatar_looks_smrs[(int)LooksAvatarSMRType.Face] != null &&
                avatar_looks_smrs[(int)LooksAvatarSMRType.Hair_A] != null &&
                avatar_looks_smrs[(int)LooksAvatarSMRType.Hair_B] != null &&
                avatar_looks_smrs[(int)LooksAvatarSMRType.Hair_C] != null;
            return is_ok;
        }
    }

    public bool isVisible
    {
        // An APC needs only the visible request, while a player also needs canBeVisible. Example:
        // requested true, Hair_C still loading, not an APC gives false.
        get { return requested_visible_state && (canBeVisible || isApc); }
    }

    public bool isLoadAvaterLooks{
        get { return list_requst_looks_load.Count != 0; }
    }

    public bool isLoadAvaterEquip{
        get { return list_requst_equip_load.Count != 0; }
    }

    public CharacterModelStructure()
    {
        // These defaults reach renderers only through update_smr_settings when parts load, or
        // through AttachMaterialPropertyBlock.
        material_property_block.SetColor(property_id_skin, new Color32(255, 255, 255, 255));
        material_property_block.SetColor(property_id_hair, new Color32(190, 69, 69, 255));
        material_property_block.SetColor(property_id_eye, new Color32(255, 237, 0, 255));
        asigned_layer = Layer.Type.Invalid;
        hair_visible_patarn = PlayerEquipModelDataManager.HairVisiblePatarn.ABC;
        requested_visible_state = false;
    }

    public void SetVisible(bool _state)
    {
        requested_visible_state = _state;

        // Every bound slot gets the combined state first. The hair step after the loops then
        // narrows hair A/B/C to the current pattern, so it has to run after them.
        foreach (var smr in avatar_equip_smrs)
        {
            if (smr == null) continue;
            smr.enabled = isVisible;
        }
        foreach (var smr in avatar_looks_smrs)
        {
            if (smr == null) continue;
            smr.enabled = isVisible;
        }

        if (isVisible)
        {
            update_hair_visible();
        }
        else
        {
            disable_hair_visible();
        }
    }

    public void SetAsignedLayer(Layer.Type _layer_type)
    {
        // The walk is skipped when the layer is unchanged; renderers loaded later still receive
        // asigned_layer from update_smr_settings.
        if (asigned_layer != _layer_type)
        {
            foreach (var smr in avatar_equip_smrs)
            {
                if (smr != null)
                {
                    Layer.SetToGameObject(smr.gameObject, _layer_type);
                }
            }
            foreach (var smr in avatar_looks_smrs)
            {
                if (smr != null)
                {
                    Layer.SetToGameObject(smr.gameObject, _layer_type);
                }
            }
        }
        asigned_layer = _layer_type;
    }

    public void SetOnFinishChangingLooks(ChangeLooks _callback)
    {
        on_finish_changing_looks = _callback;
    }

    public void SetOnFinishChangingAvatar(ChangeAvatar _callback)
    {
        on_finish_changing_avatar = _callback;
    }

    public void ReleaseAvatarEquipResources()
    {
        // Disposes every holder the load callbacks gathered; renderers already moved under the
        // mesh root stay in place.
        foreach (var r in loaded_resources)
        {
            r.Dispose();
        }
        loaded_resources.Clear();
    }

    /// <summary>
    /// A name matching an equip mesh name takes that equip slot; otherwise a looks mesh name takes
    /// a looks slot, and any other name is ignored. Slots with no match keep whatever they held
    /// before.
    /// </summary>
    public void AttachTarget(Transform[] _player_bones, Transform _avatar_mesh_root)
    {
        player_bones = _player_bones;
        avatar_mesh_root = _avatar_mesh_root;

        // Bones and root are stored even when the root is null; in that case the load callbacks
        // return early and place nothing.
        if (_avatar_mesh_root == null) return;
        var all_smrs = _avatar_mesh_root.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (all_smrs == null) return;

        for (int i = 0; i < all_smrs.Length; i++)
        {
            GameParameter.AvatarType avatar_type;

            if (try_get_AvatarType(all_smrs[i].name, out avatar_type))
            {
                avatar_equip_smrs[(int)avatar_type] = all_smrs[i];
                continue;
            }

            LooksAvatarSMRType looks_avatar_type;

            if (try_get_LooksAvatarSMRType(all_smrs[i].name, out looks_avatar_type))
            {
                avatar_looks_smrs[(int)looks_avatar_type] = all_smrs[i];
                continue;
            }
        }
    }

    /// <summary>
    /// Fills looks slots in child order with no name check; skinned renderers beyond the fourth
    /// under the root are not bound.
    /// </summary>
    public void AttachTargetAPC(Transform[] _player_bones, Transform _avatar_mesh_root)
    {
        isApc = true;
        player_bones = _player_bones;
        avatar_mesh_root = _avatar_mesh_root;
        if (_avatar_mesh_root == null) return;
        var all_smrs = _avatar_mesh_root.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (all_smrs == null) return;

        for (int i = 0; i < all_smrs.Length && i < avatar_looks_smrs.Length; i++)
        {
            avatar_looks_smrs[i] = all_smrs[i];
        }
    }

    public void RemoveAvatarEquip(Geo.Common.GameParameter.EquipPartsType _parts_type)
    {
        GameParameter.AvatarType avatar_type;
        // A part with no avatar slot, or a slot with nothing bound, leaves the model unchanged.
        bool succeeded = to_removable_avatar_type(_parts_type, out avatar_type);

        if (!succeeded) return;
        var obj_to_delete = avatar_equip_smrs[(int)avatar_type];
        if (obj_to_delete == null) return;

        // Removing the head restores full hair before the head renderer goes.
        if (avatar_type == GameParameter.AvatarType.Head)
        {
            hair_visible_patarn = PlayerEquipModelDataManager.HairVisiblePatarn.ABC;
            update_hair_visible();
        }

        // Only the GameObject is destroyed and the slot keeps its reference; once Unity has
        // destroyed the object, that reference compares equal to null.
        UnityEngine.Object.Destroy(obj_to_delete.gameObject);
    }

    /// <summary>
    /// Face and hair load asynchronously, so canBeVisible turns true only after both callbacks have
    /// filled the face slot and all three hair slots.
    /// </summary>
    public void SetDefaultAvatar(byte _face_id, byte _hair_id)
    {
        hair_visible_patarn = PlayerEquipModelDataManager.HairVisiblePatarn.ABC;
        ChangeAvatarLooks(LooksAvatarType.Face, _face_id);
        ChangeAvatarLooks(LooksAvatarType.Hair, _hair_id);
    }

    public void ChangeAllAvatarEquip(int[] _equip_ids)
    {
        // Only indexes 8 to 14 are read, in the order head, tops, bottoms, then accessories 1 to
        // 4; an array shorter than 18 is ignored entirely.
        if (_equip_ids.Length < 18) return;
        ChangeAvatarEquip(GameParameter.AvatarType.Head, _equip_ids[8]);
        ChangeAvatarEquip(GameParameter.AvatarType.Tops, _equip_ids[9]);
        ChangeAvatarEquip(GameParameter.AvatarType.Bottoms, _equip_ids[10]);
        ChangeAvatarEquip(GameParameter.AvatarType.Accessory1, _equip_ids[11]);
        ChangeAvatarEquip(GameParameter.AvatarType.Accessory2, _equip_ids[12]);
        ChangeAvatarEquip(GameParameter.AvatarType.Accessory3, _equip_ids[13]);
        ChangeAvatarEquip(GameParameter.AvatarType.Accessory4, _equip_ids[14]);
    }

    public void ChangeAvatarLooks(LooksAvatarType _looks_avatar_type, byte _model_id)
    {
        string resource_local_path = string.Empty;
        // An id with no model path sends no request and leaves the slot as it is.
        bool succeeded = MasterDataManager.looksModelData.GetModelPath(_looks_avatar_type, _model_id, out resource_local_path);
        if (succeeded)
        {
            // The LooksAvatarType value travels with the request and comes back in the callback,
            // where it picks both the slot and the pending entry.
            int kickback_id = (int)_looks_avatar_type;

            list_requst_looks_load.Add( kickback_id );

            Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<GameObject>(
                resource_local_path,
                kickback_id,
                callback_load_avatar_looks
            );
        }
    }

    //LooksAvatarで指定されたパスのGameObjectを取得して、各ケの要素に適応
    private void callback_load_avatar_looks(ResourceHolder _load_object, int _kickback_id)
    {
        // The pending entry is removed before the null checks, so a failed load still clears it.
        if( list_requst_looks_load.Contains( _kickback_id )){

            list_requst_looks_load.Remove( _kickback_id );
        }

        // With no mesh root attached nothing is placed, and the holder is not kept.
        if (avatar_mesh_root == null) return;
        var prefab_object = ResourceHolder.GetResource<GameObject>(_load_object);
        if (null == prefab_object) return;
        set_avatar_looks(_kickback_id, prefab_object);
        loaded_resources.Add(_load_object);
    }

    /// <summary>
    /// A renderer's slot comes from its name, but its new name comes from its position. Example:
    /// hair children in order x_A, x_B, x_C become Hair_A, Hair_B and Hair_C.
    /// </summary>
    private void set_avatar_looks(int _kickback_id, GameObject _prefab)
    {
        LooksAvatarType avater_looks_type = (LooksAvatarType)_kickback_id;
        var instantiated_object = UnityEngine.Object.Instantiate(_prefab) as GameObject;
        // The true argument includes inactive children, so disabled renderers in the prefab are
        // placed too.
        var smrs = instantiated_object.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        for(int i = 0; i < smrs.Length; i ++){

            SkinnedMeshRenderer s = smrs[i];

            LooksAvatarSMRType target_smr_type = to_looks_avatar_smr_type(avater_looks_type, s.name);

            if (s == null)
            {
                UnityEngine.Object.Destroy(instantiated_object);
                return;
            }

            // Reparenting keeps the renderer alive when the instance is destroyed at the end;
            // false keeps its local transform rather than its world position.
            s.transform.SetParent(avatar_mesh_root, false);
            int mesh_name_index = avater_looks_type == LooksAvatarType.Face ? 0 : i + 1;
            s.gameObject.name = MeshNamesLooks[mesh_name_index];

            // Each slot holds one renderer; the previous one is destroyed so repeated changes
            // don't stack meshes.
            if (avatar_looks_smrs[(int)target_smr_type] != null)
            {
                var game_object_to_delete = avatar_looks_smrs[(int)target_smr_type].transform.gameObject;
                UnityEngine.Object.Destroy(game_object_to_delete);
            }

            avatar_looks_smrs[(int)target_smr_type] = s;
            // ResetBones gets the prefab's bones together with the player's bones, and its result
            // replaces them, so the mesh is skinned to the player's skeleton.
            var new_bones = SMRCombineTools.ResetBones(s.bones, player_bones);
            s.bones = new_bones;
            // Renderers start hidden. update_hair_visible below re-enables hair according to the
            // pattern, while the face stays off until SetVisible runs again.
            s.enabled = false;

            update_smr_settings(s);

        }

        // Destroys what is left of the instance once its renderers have been moved out.
        UnityEngine.Object.Destroy(instantiated_object);
        if (on_finish_changing_looks != null)
        {
            on_finish_changing_looks(avater_looks_type);
        }
        update_hair_visible();
    }

    /// <summary>
    /// A face request always gives Face. For hair the slot is chosen by the last character of the
    /// renderer name, e.g. "x_B" gives Hair_B; any other final character falls through to the Face
    /// slot.
    /// </summary>
    private LooksAvatarSMRType to_looks_avatar_smr_type(LooksAvatarType _looks_avatar_type, string _name)
    {
        switch (_looks_avatar_type)
        {
            case LooksAvatarType.Face:
                return LooksAvatarSMRType.Face;
            case LooksAvatarType.Hair:
                switch (_name.Substring(_name.Length - 1))
                {
                    case "A":
                        return LooksAvatarSMRType.Hair_A;
                    case "B":
                        return LooksAvatarSMRType.Hair_B;
                    case "C":
                        return LooksAvatarSMRType.Hair_C;
                }
                break;
        }

        return LooksAvatarSMRType.Face;
    }

    private void update_smr_settings(SkinnedMeshRenderer _target_smr)
    {
        _target_smr.SetPropertyBlock(material_property_block);
        Layer.SetToGameObject(_target_smr.gameObject, asigned_layer);
        // Makes Unity recompute this renderer's bounds every frame instead of using stored ones.
        _target_smr.updateWhenOffscreen = true;
    }

    public void ChangeAvatarEquip(GameParameter.AvatarType _avatar_category, int _model_id)
    {
        string resource_local_path = string.Empty;
        // Model path and hair pattern both come from PlayerEquipModelDataManager by model id; an
        // unknown id sends nothing.
        bool succeeded = Singleton<PlayerEquipModelDataManager>.Instance.GetModelPath(_model_id, out resource_local_path);
        if (succeeded)
        {
            int kickback_id = (int)_avatar_category;

            list_requst_equip_load.Add( kickback_id );

            Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<GameObject>(
                resource_local_path,
                kickback_id,
                callback_load_avatar_equip
            );

            // The hair pattern changes when the request is made, before the head mesh arrives.
            if(_avatar_category == GameParameter.AvatarType.Head){

                hair_visible_patarn = Singleton<PlayerEquipModelDataManager>.Instance.GetHairVisiblePatarn( _model_id );
            }

        }
    }

    private void callback_load_avatar_equip(ResourceHolder _load_object, int _kickback_id)
    {
        // As with looks, the pending id is dropped before any failure check.
        if( list_requst_equip_load.Contains( _kickback_id )){

            list_requst_equip_load.Remove( _kickback_id );
        }

        if (avatar_mesh_root == null) return;
        var prefab_object = ResourceHolder.GetResource<GameObject>(_load_object);
        if (null == prefab_object) return;
        set_avatar_equip(_kickback_id, prefab_object);
        loaded_resources.Add(_load_object);
    }

    private void set_avatar_equip(int _kickback_id, GameObject _prefab)
    {
        GameParameter.AvatarType avater_type = (GameParameter.AvatarType)(byte)_kickback_id;
        var instantiated_object = UnityEngine.Object.Instantiate(_prefab) as GameObject;
        var smrs = instantiated_object.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        // Only the first renderer found is used; any others in the equip prefab are destroyed with
        // the instance.
        SkinnedMeshRenderer s = smrs.Length > 0 ? smrs[0] : null;

        if (s == null)
        {
            UnityEngine.Object.Destroy(instantiated_object);
            return;
        }

        s.transform.SetParent(avatar_mesh_root, false);
        // Renaming to the slot's mesh name lets AttachTarget bind it again by name.
        s.gameObject.name = MeshNamesAvatarEquip[(int)avater_type];

        if (avatar_equip_smrs[(int)avater_type] != null)
        {
            var game_object_to_delete = avatar_equip_smrs[(int)avater_type].transform.gameObject;
            UnityEngine.Object.Destroy(game_object_to_delete);
        }

        avatar_equip_smrs[(int)avater_type] = s;
        var new_bones = SMRCombineTools.ResetBones(s.bones, player_bones);
        s.bones = new_bones;
        s.enabled = false;

        update_smr_settings(s);

        UnityEngine.Object.Destroy(instantiated_object);
        if (on_finish_changing_avatar != null)
        {
            on_finish_changing_avatar(avater_type);
        }
        update_hair_visible();
    }

    /// <summary>
    /// Reapplies the shared block to every bound slot, for example after SetSkinColor.
    /// </summary>
    public void UpdateCurrentMaterialPropatyBlock()
    {
        for (int i = 0; i < avatar_equip_smrs.Length; i++)
        {
            if (null != avatar_equip_smrs[i])
            {
                avatar_equip_smrs[i].SetPropertyBlock(material_property_block);
            }
        }
        for (int i = 0; i < avatar_looks_smrs.Length; i++)
        {
            if (null != avatar_looks_smrs[i])
            {
                avatar_looks_smrs[i].SetPropertyBlock(material_property_block);
            }
        }
    }

    /// <summary>
    /// Patterns that hide hair need a head item. With no head renderer bound, any pattern other
    /// than ABC is replaced by ABC for this call only, and the stored pattern is kept for when the
    /// head arrives.
    /// </summary>
    private void attach_hair_visible_patarn()
    {
        var current_hair_visible_patarn = hair_visible_patarn;

        if (hair_visible_patarn != PlayerEquipModelDataManager.HairVisiblePatarn.ABC && avatar_equip_smrs[(int)GameParameter.AvatarType.Head] == null)
        {
            current_hair_visible_patarn = PlayerEquipModelDataManager.HairVisiblePatarn.ABC;
        }

        switch (current_hair_visible_patarn)
        {
            case PlayerEquipModelDataManager.HairVisiblePatarn.ABC:

                change_hair_visible(LooksAvatarSMRType.Hair_A, true);
                change_hair_visible(LooksAvatarSMRType.Hair_B, true);
                change_hair_visible(LooksAvatarSMRType.Hair_C, true);

                break;
            case PlayerEquipModelDataManager.HairVisiblePatarn.AB:

                change_hair_visible(LooksAvatarSMRType.Hair_A, true);
                change_hair_visible(LooksAvatarSMRType.Hair_B, true);
                change_hair_visible(LooksAvatarSMRType.Hair_C, false);

                break;
            case PlayerEquipModelDataManager.HairVisiblePatarn.AC:

                change_hair_visible(LooksAvatarSMRType.Hair_A, true);
                change_hair_visible(LooksAvatarSMRType.Hair_B, false);
                change_hair_visible(LooksAvatarSMRType.Hair_C, true);

                break;
            case PlayerEquipModelDataManager.HairVisiblePatarn.BC:

                change_hair_visible(LooksAvatarSMRType.Hair_A, false);
                change_hair_visible(LooksAvatarSMRType.Hair_B, true);
                change_hair_visible(LooksAvatarSMRType.Hair_C, true);

                break;
            case PlayerEquipModelDataManager.HairVisiblePatarn.A:

                change_hair_visible(LooksAvatarSMRType.Hair_A, true);
                change_hair_visible(LooksAvatarSMRType.Hair_B, false);
                change_hair_visible(LooksAvatarSMRType.Hair_C, false);

                break;
            case PlayerEquipModelDataManager.HairVisiblePatarn.B:

                change_hair_visible(LooksAvatarSMRType.Hair_A, false);
                change_hair_visible(LooksAvatarSMRType.Hair_B, true);
                change_hair_visible(LooksAvatarSMRType.Hair_C, false);

                break;
            case PlayerEquipModelDataManager.HairVisiblePatarn.C:

                change_hair_visible(LooksAvatarSMRType.Hair_A, false);
                change_hair_visible(LooksAvatarSMRType.Hair_B, false);
                change_hair_visible(LooksAvatarSMRType.Hair_C, true);

                break;
            case PlayerEquipModelDataManager.HairVisiblePatarn.None:

                change_hair_visible(LooksAvatarSMRType.Hair_A, false);
                change_hair_visible(LooksAvatarSMRType.Hair_B, false);
                change_hair_visible(LooksAvatarSMRType.Hair_C, false);
                break;
        }
    }

    private void change_hair_visible(LooksAvatarSMRType _type, bool _state)
    {
        // Empty hair slots are skipped, so a pattern can be applied while hair is still loading.
        var target = avatar_looks_smrs[(int)_type];

        if (target != null)
        {
            target.enabled = _state;
        }
    }

    private void disable_hair_visible()
    {
        change_hair_visible(LooksAvatarSMRType.Hair_A, false);
        change_hair_visible(LooksAvatarSMRType.Hair_B, false);
        change_hair_visible(LooksAvatarSMRType.Hair_C, false);
    }

    private void update_hair_visible()
    {
        // Runs after every slot change so hair follows both visibility and the current pattern.
        if (isVisible)
        {
            attach_hair_visible_patarn();
        }
        else
        {
            disable_hair_visible();
        }
    }

    /// <summary>
    /// These only change the block. Bound renderers show the colour after
    /// AttachMaterialPropertyBlock or UpdateCurrentMaterialPropatyBlock; parts loaded later receive
    /// it from update_smr_settings.
    /// </summary>
    public void SetSkinColor(Color _color) { material_property_block.SetColor(property_id_skin, _color); }
    public void SetHairColor(Color _color) { material_property_block.SetColor(property_id_hair, _color); }
    public void SetEyeColor(Color _color) { material_property_block.SetColor(property_id_eye, _color); }

    public void AttachMaterialPropertyBlock()
    {
        foreach (var smr in avatar_equip_smrs)
        {
            if (smr != null) smr.SetPropertyBlock(material_property_block);
        }
        foreach (var smr in avatar_looks_smrs)
        {
            if (smr != null) smr.SetPropertyBlock(material_property_block);
        }
    }

    /// <summary>
    /// Looks the name up in MeshNamesAvatarEquip; index i is AvatarType i. An empty or unknown
    /// name gives false so the caller tries the looks names next.
    /// </summary>
    private bool try_get_AvatarType(string _name, out GameParameter.AvatarType _type)
    {
        for (int i = 1; i < MeshNamesAvatarEquip.Length; i++)
        {
            if (MeshNamesAvatarEquip[i] == _name)
            {
                _type = (GameParameter.AvatarType)i;
                return true;
            }
        }
        _type = GameParameter.AvatarType.None;
        return false;
    }

    /// <summary>
    /// Avatar equip parts map onto the slots ChangeAvatarEquipAll fills (cap to head, accessories
    /// head/face/back/hip to 1-4); any other part has no avatar slot and gives false.
    /// </summary>
    private bool to_removable_avatar_type(Geo.Common.GameParameter.EquipPartsType _parts_type, out GameParameter.AvatarType _type)
    {
        switch (_parts_type)
        {
            case Geo.Common.GameParameter.EquipPartsType.Cap:           _type = GameParameter.AvatarType.Head; return true;
            case Geo.Common.GameParameter.EquipPartsType.Tops:          _type = GameParameter.AvatarType.Tops; return true;
            case Geo.Common.GameParameter.EquipPartsType.Bottoms:       _type = GameParameter.AvatarType.Bottoms; return true;
            case Geo.Common.GameParameter.EquipPartsType.AccessoryHead: _type = GameParameter.AvatarType.Accessory1; return true;
            case Geo.Common.GameParameter.EquipPartsType.AccessoryFace: _type = GameParameter.AvatarType.Accessory2; return true;
            case Geo.Common.GameParameter.EquipPartsType.AccessoryBack: _type = GameParameter.AvatarType.Accessory3; return true;
            case Geo.Common.GameParameter.EquipPartsType.AccessoryHip:  _type = GameParameter.AvatarType.Accessory4; return true;
            default:
                _type = GameParameter.AvatarType.None;
                return false;
        }
    }

    private bool try_get_LooksAvatarSMRType(string _name, out LooksAvatarSMRType _type)
    {
        // An exact, case-sensitive match against the looks mesh names; on failure the Face out
        // value carries no meaning.
        switch (_name)
        {
            case MESH_NAME_FACE:
                _type = LooksAvatarSMRType.Face;
                return true;

            case MESH_NAME_HAIR_A:
                _type = LooksAvatarSMRType.Hair_A;
                return true;

            case MESH_NAME_HAIR_B:
                _type = LooksAvatarSMRType.Hair_B;
                return true;

            case MESH_NAME_HAIR_C:
                _type = LooksAvatarSMRType.Hair_C;
                return true;
            default:
                _type = LooksAvatarSMRType.Face;
                return false;
        }
    }
}
