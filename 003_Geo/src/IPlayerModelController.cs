/*
 * Player model control: attaches the model under a target root, sets visibility and layer, builds
 * the avatar from default face and hair plus per-part equipment, swaps arms, applies skin, hair
 * and eye colors and attaches them to materials, looks up bones and destroys itself.
 */
using UnityEngine;
using Geo.Common.GameParameter;
using System.Collections.Generic;

public interface IPlayerModelController : IPlayerOperationUnit
{	
//---------------------------------------------------
// properties
//---------------------------------------------------
	GameObject modelRoot { get; }

//---------------------------------------------------
// functions
//---------------------------------------------------
	void AttachTarget(Transform _target_root, bool isApcModel);

	void SetVisible(bool _state);

	void SetAsignedLayer(Layer.Type _layer_type);

	void SetDefaultAvatar(byte _face_id, byte _hair_id);

	void RemoveAvatarEquip(EquipPartsType _parts_type);
	void ChangeAvatarEquip(AvatarType _avatar_category, int _model_id);

    /// <summary>
    /// 武器種を変更.
    /// </summary>
    /// <param name="_arms_category">Arms category.</param>
    /// <param name="_parts_id">Parts identifier.</param>
	void ChangeArms(ArmsCategory _arms_category, ArmsFormCategory _form_category, int _parts_id);

    // アバター色対応
    void SetSkinColor(Color _color);

    // アバター色対応
    void SetHairColor(Color _color);

    // アバター色対応
    void SetEyeColor(Color _color);

    /// <summary>
    /// マテリアルにアバター色のセット
    /// </summary>
    void AttachAvatarColor();

	/// <summary>
	/// Bones are found by name; GetBonesDictionary returns a name-to-transform map of the same type
	/// IPuppeteer.SetActionTimeline takes as its bone dictionary.
	/// </summary>
	Transform GetBone(string _bone_name);
	Dictionary<string, Transform> GetBonesDictionary();

	// 自分Destroy
	void Destroy();
}
