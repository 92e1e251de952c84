/*
 * Plays item-use visuals and sounds on a player from a small table built at Awake.
 * PlayOneShotEffect looks up an EffectId, spawns that effect on the given transform through
 * EffectManager, and plays the matching sound only when the manager reports the effect as
 * rendered.
 */
using System.Collections.Generic;
using Geo.Common;
using UnityEngine;
using PlayerParameter = Geo.Common.PlayerParameter;

public class ItemUseEffect : SingletonMonoBehaviour<ItemUseEffect>
{
	public enum EffectId
	{
		/// <summary>
		/// Starts at 1; ids not registered in create_effect are ignored by PlayOneShotEffect.
		/// </summary>
		Heal = 1,
	}

	class EffectAndSound
	{
		public string effectName { get; private set; }

		public PlayerCommonSEType SEType { get; private set; }

		public float createDistance { get; private set; }

		public EffectAndSound(string _effect_name, PlayerCommonSEType _se_type, float _create_distance)
		{
			effectName = _effect_name;
			SEType = _se_type;
			createDistance = _create_distance;
		}
	}

	Dictionary<EffectId, EffectAndSound> dic_effect_and_sound = new Dictionary<EffectId, EffectAndSound>();

	void Awake()
	{
		SetParent("GameManager");

		EffectSetting();
	}

	/// <summary>
	/// エフェクト情報をセットする
	/// </summary>
	public void EffectSetting()
	{
		create_effect();
	}

	/// <summary>
	/// エフェクト情報を登録
	/// </summary>
	void create_effect()
	{
		// Clearing first lets EffectSetting run again without Add throwing on a duplicate key.
		dic_effect_and_sound.Clear();
		dic_effect_and_sound.Add(EffectId.Heal, new EffectAndSound("ef_c_healing", PlayerCommonSEType.HEAL, 0));
	}

	/// <summary>
	/// エフェクトとSEを再生
	/// </summary>
	int play_effect_and_sound(EffectAndSound _effect_and_sound, Transform _transform_effect, Vector3 _position, int _player_id)
	{
		if (_effect_and_sound == null) { return 0; }

		var id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(
			new EffectManager.GenerateEffectParam((FieldObjectId.CreateFieldObjectIdFromPlayerId(_player_id)), _effect_and_sound.effectName, _transform_effect, _position, false));
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(id);
		// An effect the manager does not render stays silent. The sound reads _transform_effect's
		// position, so that transform must not be null.
		if (SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsRenderer(id))
		{
			PlayerCommonSEList.PlaySE(_effect_and_sound.SEType, _transform_effect.position);
		}

		// Returns 0 when no entry was given, otherwise the manager's effect id.
		return id;
	}

	/// <summary>
	/// アイテム使用エフェクトを再生する
	/// </summary>
	public void PlayOneShotEffect(Transform _transform_player, EffectId _id, int _player_id)
	{
		EffectAndSound effect_and_sound;
		if (!dic_effect_and_sound.TryGetValue(_id, out effect_and_sound))
		{
			return;
		}

		play_effect_and_sound(effect_and_sound, _transform_player, Vector3.zero, _player_id);
	}
}
