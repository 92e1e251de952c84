/*
 * Builds an inactive object carrying a LevelUpEffect bound to the player, arm and player id at
 * construction, and shows it by activating it in EmitEffect.
 */
using UnityEngine;

/// <summary>
/// レベルアップ時のエフェクトを発生させるためのトリガ
/// </summary>
public class LevelUpEffectTrigger
{
	GameObject effect;

	public LevelUpEffectTrigger(Transform _target_player, Transform _target_arm, int _player_id)
	{
		effect = new GameObject("LvUP_" + _target_player.name);
		var level_up_effect = effect.AddComponent<LevelUpEffect>();
		level_up_effect.SetEffectTargets(_target_player, _target_arm, _player_id);
		// Left inactive until EmitEffect is called.
		effect.SetActive(false);
	}

	public void EmitEffect()
	{
		effect.SetActive(true);
	}
}
