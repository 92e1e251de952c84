/*
 * Spawns hit visuals and hit sounds for melee and gun hits through the shared EffectManager. Blade
 * hits pick a sunder or crush effect from the blade type, a small or large blood effect from the
 * hit strength, and a sound from both; gun hits use the bullet effect only. Effect names are a
 * type prefix plus a size suffix from HitEffectNames. Sunder effects are billboards, while crush
 * and bullet effects are plain effects. An optional abyss drive effect set by SetAbyssDriveEffect
 * spawns alongside a blade hit's main effect when the caller flags abyss drive.
 */
using UnityEngine;
using PlayerParameter = Geo.Common.PlayerParameter;
using Geo.Common;

/// <summary>
/// ヒットエフェクト生成
/// </summary>
public class HitEffectController
{
	/// <summary>
	/// 効果の種類の区別
	/// </summary>
	enum EffectiveEffectType
	{
		Sunder,

		Crush,

		Bullet,
	}

	/// <summary>
	/// While empty, no abyss drive overlay is spawned even when a hit asks for one.
	/// </summary>
	string abyss_drive_effect_name = string.Empty;

	/// <summary>
	/// アビスドライブエフェクトの名前をセットする。
	/// (アビスドライブは衝撃と弾エフェクトに同時に付けられる)
	/// </summary>
	public void SetAbyssDriveEffect(string _effect_name)
	{
		abyss_drive_effect_name = _effect_name;
	}

	/// <summary>
	/// 斬撃と出血のエフェクトを放出
	/// </summary>
	public void EmitBladeEffect(EfficiencyType _efficiency_type, Vector3 _hit_pos, Vector3 _player_pos, BLADE_TYPE _blade_type, bool _is_abyss_drive, FieldObjectId _field_object_id)
	{
		// Blood faces along the line from the player to the hit point; the main hit effect does
		// not use this rotation.
		var rot = Quaternion.LookRotation(_hit_pos - _player_pos);

		// シェーダーによる装飾がなされた obg形式のモデル。通称斬撃エフェクト。
		var type = calc_effect_type(_blade_type);
		emit_effective_effect(type, _efficiency_type, _hit_pos, _is_abyss_drive, _field_object_id);

		// 攻撃力の大きさにより利用するエフェクトが異なる
		emit_blood_efect(_efficiency_type, _hit_pos, rot, _field_object_id);

		// ヒットSEを決定する。(ブレードの種類と攻撃力の強さで決まる)
		var se_type = get_hit_se(_efficiency_type, _blade_type);
		// The sound plays at the hit position, not at the player's.
		PlayerCommonSEList.PlaySE(se_type, _hit_pos);
	}

	static PlayerCommonSEType get_hit_se(EfficiencyType _efficiency_type, BLADE_TYPE _blade)
	{
		// Weak is HIT_SHED for every blade. Buster, Long and Spear reuse their Strong sound for
		// Massive. Scythe, and any unlisted blade or strength, fall through to HIT_SHED.
		switch(_blade)
		{
			case BLADE_TYPE.Short:
				switch (_efficiency_type)
				{
					case EfficiencyType.Weak:		return PlayerCommonSEType.HIT_SHED;
					case EfficiencyType.Normal:		return PlayerCommonSEType.HIT_MIDDLE_SHORT;
					case EfficiencyType.Strong:		return PlayerCommonSEType.HIT_LARGE_SHORT;
					case EfficiencyType.Massive:	return PlayerCommonSEType.HIT_EX_LARGE_SHORT;
				}
				break;

			case BLADE_TYPE.Buster:
				switch (_efficiency_type)
				{
					case EfficiencyType.Weak:		return PlayerCommonSEType.HIT_SHED;
					case EfficiencyType.Normal:		return PlayerCommonSEType.HIT_MIDDLE_BUSTERT;
					case EfficiencyType.Strong:		return PlayerCommonSEType.HIT_LARGE_BUSTER;
					case EfficiencyType.Massive:	return PlayerCommonSEType.HIT_LARGE_BUSTER;
				}
				break;

			case BLADE_TYPE.Long:
				switch (_efficiency_type)
				{
					case EfficiencyType.Weak:		return PlayerCommonSEType.HIT_SHED;
					case EfficiencyType.Normal:		return PlayerCommonSEType.HIT_MIDDLE_LONG;
					case EfficiencyType.Strong:		return PlayerCommonSEType.HIT_LARGE_LONG;
					case EfficiencyType.Massive:	return PlayerCommonSEType.HIT_LARGE_LONG;
				}
				break;

			case BLADE_TYPE.Hammer:
				switch (_efficiency_type)
				{
					case EfficiencyType.Weak:		return PlayerCommonSEType.HIT_SHED;
					case EfficiencyType.Normal:		return PlayerCommonSEType.HIT_MIDDLE_HAMMER;
					case EfficiencyType.Strong:		return PlayerCommonSEType.HIT_LARGE_HAMMER;
					case EfficiencyType.Massive:	return PlayerCommonSEType.HIT_EX_LARGE_HAMMER;
				}
				break;

			case BLADE_TYPE.Spear:
				switch (_efficiency_type)
				{
					case EfficiencyType.Weak:		return PlayerCommonSEType.HIT_SHED;
					case EfficiencyType.Normal:		return PlayerCommonSEType.HIT_MIDDLE_SPEAR;
					case EfficiencyType.Strong:		return PlayerCommonSEType.HIT_LARGE_SPEAR;
					case EfficiencyType.Massive:	return PlayerCommonSEType.HIT_LARGE_SPEAR;
				}
				break;

			case BLADE_TYPE.Scythe:
				break;
		}

		return PlayerCommonSEType.HIT_SHED;
	}

	EffectiveEffectType calc_effect_type(BLADE_TYPE _blade)
	{
		switch (_blade)
		{
			case BLADE_TYPE.Short:
			case BLADE_TYPE.Long:
			case BLADE_TYPE.Spear:
			case BLADE_TYPE.Scythe:
				// Cutting blades map to sunder and heavy ones to crush; unlisted blade types
				// default to sunder.
				return EffectiveEffectType.Sunder;

			case BLADE_TYPE.Buster:
			case BLADE_TYPE.Hammer:
				return EffectiveEffectType.Crush;
		}

		return EffectiveEffectType.Sunder;
	}

	/// <summary>
	/// 銃撃ヒットエフェクトを放出する
	/// </summary>
	public void EmitBulletEffect(EfficiencyType _efficiency_type, Vector3 _hit_position, FieldObjectId _field_object_id)
	{
		// Abyss drive is passed as false, so gun hits never get the abyss overlay.
		emit_effective_effect(EffectiveEffectType.Bullet, _efficiency_type, _hit_position, false, _field_object_id);
	}

	/// <summary>
	/// ヒットエフェクトを発生させる
	/// </summary>
	void emit_effective_effect(EffectiveEffectType _type, EfficiencyType _efficiency_type, Vector3 _pos, bool _is_abyss_drive, FieldObjectId _field_object_id)
	{
		// エフェクトの名前と、ビルボ―ドにするか否かを攻撃力と今着けている武器から決定する
		var name = string.Empty;
		// param marks billboard effects, and only sunder uses one.
		var param = false;
		switch (_type)
		{
			case EffectiveEffectType.Sunder: name = "ef_ht_sd_"; param = true; break;
			case EffectiveEffectType.Crush: name = "ef_ht_hasai_"; param = false; break;
			case EffectiveEffectType.Bullet: name = "ef_bl_hit_"; param = false; break;
		}

		// 攻撃力ごとの区分
		name += HitEffectNames.GetSizeName(_efficiency_type);

		// 再生
		var euler = Random.Range(0.0f, 360.0f);
		// Billboards take the random roll angle drawn above, while plain effects spawn with
		// identity rotation.
		if (param)
		{
			var id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateBillBoard(
				new EffectManager.GenerateBillBoardParam(_field_object_id, name, null, _pos, euler));
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(id);
		}
		else
		{
			var generate_param = new EffectManager.GenerateEffectParam(_field_object_id, name, null, _pos, Quaternion.identity, false);
			var id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(generate_param);
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(id);
		}

		// The overlay reuses the main effect's billboard choice, position, field object and roll
		// angle.
		if (_is_abyss_drive && !string.IsNullOrEmpty(abyss_drive_effect_name))
		{
			if (param)
			{
				var id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateBillBoard(
					new EffectManager.GenerateBillBoardParam(_field_object_id, abyss_drive_effect_name, null, _pos, euler));
				SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(id);
			}
			else
			{
				var generate_param = new EffectManager.GenerateEffectParam(_field_object_id, abyss_drive_effect_name, null, _pos, Quaternion.identity, false);
				var id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(generate_param);
				SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(id);
			}
		}
	}

	/// <summary>
	/// 腕装備の攻撃力に比例した血エフェクトを発生させる関数。
	/// </summary>
	void emit_blood_efect(EfficiencyType _efficiency_type, Vector3 _pos, Quaternion _rot, FieldObjectId _field_object_id)
	{
		// 血のエフェクト。スモールとラージのみ存在する。
		string name = string.Empty;

		// Only two blood sizes exist: Weak and Normal share the small one, and Strong and Massive
		// share the large one. Any other strength spawns no blood.
		switch (_efficiency_type)
		{
			case EfficiencyType.Weak:	name = "ef_c_bleeding_s"; break;
			case EfficiencyType.Normal:	name = "ef_c_bleeding_s"; break;
			case EfficiencyType.Strong:	name = "ef_c_bleeding_l"; break;
			case EfficiencyType.Massive: name = "ef_c_bleeding_l"; break;
			default: return;
		}

		// 再生
		var generate_param = new EffectManager.GenerateEffectParam(_field_object_id, name, null, _pos, _rot, false);
		var id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(generate_param);
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(id);
	}

	public void PrePlayEffect()
	{
		// Every call uses the invalid field object id and a point 100000 units below the origin,
		// and abyss drive is never included.
		emit_blood_efect(EfficiencyType.Weak, new Vector3(0f, -100000f, 0f), Quaternion.identity, FieldObjectId.InvalidFieldObjectId);
		emit_blood_efect(EfficiencyType.Normal, new Vector3(0f, -100000f, 0f), Quaternion.identity, FieldObjectId.InvalidFieldObjectId);
		emit_blood_efect(EfficiencyType.Strong, new Vector3(0f, -100000f, 0f), Quaternion.identity, FieldObjectId.InvalidFieldObjectId);
		emit_blood_efect(EfficiencyType.Massive, new Vector3(0f, -100000f, 0f), Quaternion.identity, FieldObjectId.InvalidFieldObjectId);
		
		emit_effective_effect(EffectiveEffectType.Crush, EfficiencyType.Weak, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Crush, EfficiencyType.Normal, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Crush, EfficiencyType.Strong, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Crush, EfficiencyType.Massive, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		
		emit_effective_effect(EffectiveEffectType.Sunder, EfficiencyType.Weak, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Sunder, EfficiencyType.Normal, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Sunder, EfficiencyType.Strong, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Sunder, EfficiencyType.Massive, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		
		emit_effective_effect(EffectiveEffectType.Bullet, EfficiencyType.Weak, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Bullet, EfficiencyType.Normal, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Bullet, EfficiencyType.Strong, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
		emit_effective_effect(EffectiveEffectType.Bullet, EfficiencyType.Massive, new Vector3(0f, -100000f, 0f), false, FieldObjectId.InvalidFieldObjectId);
	}
}
