/*
 * Plays a two-step level-up effect for one player: a hand effect on the arm as soon as the object
 * starts, then a ground effect at the player once a short delay has passed, after which the object
 * destroys itself. SetEffectTargets has to run before Start, because Start already reads the arm
 * and the player id.
 */
using UnityEngine;
using Geo.Common;

public class LevelUpEffect : MonoBehaviour
{
	Transform target_player;
	Transform target_arm;
	int player_id;
	float elapsed_time = 0;

	readonly string EFFECT_NAME_LV_UP_GROUND = "ef_s_Levelup_Ground"; 
	readonly string EFFECT_NAME_LV_UP_HAND   = "ef_s_Levelup_Hand"; 

	readonly float EFFECT_DELAY_TIME = 0.2f;
	/// <summary>
	/// Offset applied to the hand effect, relative to the arm transform.
	/// </summary>
	readonly Vector3 OFFSET_RING_CORE = new Vector3(-20f, 10f, 0f);
	readonly float LIMIT_LIFE_TIME = 30f;

	public void SetEffectTargets(Transform _target_player, Transform _target_arm, int _player_id)
	{
		target_player = _target_player;
		target_arm = _target_arm;
		player_id = _player_id;
	}

	void Start()
	{
		EffectManager.GenerateEffectParam _hand_param = 
			new EffectManager.GenerateEffectParam(
				FieldObjectId.CreateFieldObjectIdFromPlayerId(player_id), 
				EFFECT_NAME_LV_UP_HAND, 
				target_arm,
				OFFSET_RING_CORE,
				false,
				1f);

		int _hand_handle = EffectManager.Instance.GenerateEffect(_hand_param);
		EffectManager.Instance.Play(_hand_handle);
	}	
	
	void Update()
	{
		// The time is added after this check, so with 0.03 s frames the ground effect spawns on
		// the 8th Update, when the sum is 0.21 s.
		if(elapsed_time > EFFECT_DELAY_TIME)
		{
			EffectManager.GenerateEffectParam _ground_param = 
				new EffectManager.GenerateEffectParam(
					FieldObjectId.CreateFieldObjectIdFromPlayerId(player_id), 
					EFFECT_NAME_LV_UP_GROUND, 
					target_player,
				    Vector3.zero,
					false,
					1f);

			int _ground_handle = EffectManager.Instance.GenerateEffect(_ground_param);
			EffectManager.Instance.Play(_ground_handle);

			destroy_myself();
		}
		// Destroy takes effect at the end of the frame, so this check and the increment still run
		// after the ground branch; it is a 30 s fallback cap.
		if(!life_time_check())
		{
			destroy_myself();
		}

		elapsed_time += Time.deltaTime;
	}

	bool life_time_check()
	{
		if(elapsed_time < LIMIT_LIFE_TIME)
		{
			return true;
		}
		
		return false;
	}

	void destroy_myself()
	{
		Destroy(this.gameObject);
	}
}
