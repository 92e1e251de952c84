/*
 * Runs a timed gasha presentation: seven Animation components play together, and gasha_time
 * follows them up to a 21-second cap. SetGashaSes supplies the sound entries, and Init rewinds the
 * animations and clears per-run state. SetStageEffects picks the visible images and the values
 * that sound entries are filtered by. Each frame, Update fires due sounds and stops looping sounds
 * at their stop time. With a push variant set, reaching 15 s asks LateUpdate to show the push
 * button and pause. Replay, called by the caller or automatically after 5 idle seconds, resumes
 * from 15 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class GashaController : MonoBehaviour
{
	public enum GashaCharacter
	{
		Jj,
		Karina,
		Layla,
		Homura
	}

	public enum GashaCutIn
	{
		None,
		Hot,
		Mechanical
	}

	public enum GashaSpotLight
	{
		None,
		RedAndBlue,
		RainbowAndGold
	}

	/// <summary>
	/// Any value but None arms the pause at PUSH_BUTTON_GASHA_TIME; Jj and Homura also pick which
	/// fixed voice id LateUpdate plays when the button appears.
	/// </summary>
	public enum GashaPush
	{
		None,
		Jj,
		Homura
	}

	/// <summary>
	/// IsValid checks each rule against the current stage effects; All always matches, and
	/// SpotLight matches either non-None light.
	/// </summary>
	public enum GashaSeRule
	{
		All,
		CharacterJj,
		CharacterKarina,
		CharacterLayla,
		CharacterHomura,
		CutInHot,
		CutInMechanical,
		SpotLight
	}

	/// <summary>
	/// One timed sound entry on the gasha timeline. All values except IsPlayed and SePlayOperation
	/// are fixed at construction; those two are per-run state that Update sets and Init clears.
	/// </summary>
	public class GashaSeData
	{
		/// <summary>
		/// Compared with gasha_time every frame, so the sound starts on the first frame at or past
		/// this point.
		/// </summary>
		public float PlayTime
		{
			get;
			private set;
		}

		/// <summary>
		/// Only read for looping entries that hold a handle: once gasha_time reaches it, Update
		/// stops the loop.
		/// </summary>
		public float StopTime
		{
			get;
			private set;
		}

		public bool IsLoop
		{
			get;
			private set;
		}

		public bool IsVoice
		{
			get;
			private set;
		}

		public int SeId
		{
			get;
			private set;
		}

		public GashaSeRule GashaSeRule
		{
			get;
			private set;
		}

		public bool IsPlayed
		{
			get;
			set;
		}

		/// <summary>
		/// Handle from PlaySe, stored only for non-voice entries; it is null for voices, before
		/// playing, and after a loop has been stopped.
		/// </summary>
		public SePlayOperation SePlayOperation
		{
			get;
			set;
		}

		public GashaSeData(float _play_time, float _stop_time, bool _is_loop, int _se_id, bool _is_voice, GashaSeRule _gasha_se_rule)
		{
			PlayTime = _play_time;
			StopTime = _stop_time;
			IsLoop = _is_loop;
			SeId = _se_id;
			IsVoice = _is_voice;
			GashaSeRule = _gasha_se_rule;
		}

		/// <summary>
		/// Each rule tests one of the three effects; a failed test breaks out to the final false,
		/// and a rule value with no case returns false directly.
		/// </summary>
		public bool IsValid(GashaCharacter _character, GashaCutIn _cut_in, GashaSpotLight _spot_light)
		{
			switch (GashaSeRule)
			{
			case GashaSeRule.All:
				return true;
			case GashaSeRule.CharacterJj:
				if (_character == GashaCharacter.Jj)
				{
					return true;
				}
				break;
			case GashaSeRule.CharacterKarina:
				if (_character == GashaCharacter.Karina)
				{
					return true;
				}
				break;
			case GashaSeRule.CharacterLayla:
				if (_character == GashaCharacter.Layla)
				{
					return true;
				}
				break;
			case GashaSeRule.CharacterHomura:
				if (_character == GashaCharacter.Homura)
				{
					return true;
				}
				break;
			case GashaSeRule.CutInHot:
				if (_cut_in == GashaCutIn.Hot)
				{
					return true;
				}
				break;
			case GashaSeRule.CutInMechanical:
				if (_cut_in == GashaCutIn.Mechanical)
				{
					return true;
				}
				break;
			case GashaSeRule.SpotLight:
				if (_spot_light == GashaSpotLight.RedAndBlue || _spot_light == GashaSpotLight.RainbowAndGold)
				{
					return true;
				}
				break;
			default:
				return false;
			}
			return false;
		}
	}

	/// <summary>
	/// gasha_time is clamped here, so IsEndGashaTime stays true until Init or Replay moves the time
	/// back.
	/// </summary>
	private const float MAX_GASHA_TIME = 21f;

	/// <summary>
	/// The point where a push-button run pauses, and where Replay resumes from.
	/// </summary>
	private const float PUSH_BUTTON_GASHA_TIME = 15f;

	private const float MAX_STOP_TIME = 5f;

	private GashaSeData[] gasha_ses;

	private SePlayOperation gasha_se_push_button_show;

	private SePlayOperation gasha_se_push_button_on;

	/// <summary>
	/// Seconds on the shared timeline; Update advances it only while the main animation plays, and
	/// set_animation_gasha_time writes it into every state to seek.
	/// </summary>
	private float gasha_time;

	/// <summary>
	/// Seconds the main animation has not been playing; only Replay resets it.
	/// </summary>
	private float stop_time;

	[SerializeField]
	private GameObject image_character_jj;

	[SerializeField]
	private GameObject image_character_karina;

	[SerializeField]
	private GameObject image_character_layla;

	[SerializeField]
	private GameObject image_character_homura;

	[SerializeField]
	private GameObject image_cut_in_hamster_hot;

	[SerializeField]
	private GameObject image_cut_in_hamster_mechanical;

	[SerializeField]
	private GameObject image_spot_light_red_and_blue;

	[SerializeField]
	private GameObject image_spot_light_rainbow_and_gold;

	[SerializeField]
	private Camera gasha_camera;

	[SerializeField]
	private Animation gasha_animation_main;

	[SerializeField]
	private Animation gasha_animation_ring_up;

	[SerializeField]
	private Animation gasha_animation_ring_down;

	[SerializeField]
	private Animation gasha_animation_ring_shadow_up;

	[SerializeField]
	private Animation gasha_animation_ring_shadow_down;

	[SerializeField]
	private Animation gasha_animation_light_red_and_blue;

	[SerializeField]
	private Animation gasha_animation_light_rainbow_and_gold;

	/// <summary>
	/// The states of all seven Animation components, filled in Start and used to seek them
	/// together.
	/// </summary>
	private List<AnimationState> list_animation_state;

	/// <summary>
	/// Set in Update and consumed in LateUpdate, so the pause comes after this frame's Update has
	/// already fired the sounds due at 15 s.
	/// </summary>
	private bool request_stop_late_update;

	/// <summary>
	/// Limits the push pause to one per Init: Replay resumes at 15 s, which would otherwise meet
	/// the pause condition again at once.
	/// </summary>
	private bool is_end_stop;

	private GashaCharacter character;

	private GashaCutIn cut_in;

	private GashaSpotLight spot_light;

	private GashaPush push_button;

	private void Awake()
	{
		gasha_camera.depth = 0f;
		// Awake runs before Start, so the list exists when Start fills it.
		list_animation_state = new List<AnimationState>();
	}

	private void Start()
	{
		// Enumerating an Animation yields its AnimationState entries; collecting them here lets
		// set_animation_gasha_time seek every clip.
		add_animation_state(gasha_animation_main);
		add_animation_state(gasha_animation_ring_up);
		add_animation_state(gasha_animation_ring_down);
		add_animation_state(gasha_animation_ring_shadow_up);
		add_animation_state(gasha_animation_ring_shadow_down);
		add_animation_state(gasha_animation_light_red_and_blue);
		add_animation_state(gasha_animation_light_rainbow_and_gold);
	}

	private void Update()
	{
		// Not playing covers the time after the push pause or after the main clip ends; in that
		// case the idle timer runs instead of the timeline.
		if (is_playing())
		{
			gasha_time += Time.deltaTime;
			if (gasha_time > MAX_GASHA_TIME)
			{
				gasha_time = MAX_GASHA_TIME;
			}
			// Example: if gasha_time goes from 14.98 to 15.01 in one frame, the states and
			// gasha_time snap back to exactly 15, and the sound loop below uses 15.
			if (is_push_button() && !is_end_stop && gasha_time >= PUSH_BUTTON_GASHA_TIME)
			{
				set_animation_gasha_time(PUSH_BUTTON_GASHA_TIME);
				request_stop_late_update = true;
			}
			if (gasha_ses != null)
			{
				for (int i = 0; i < gasha_ses.Length; i++)
				{
					// IsPlayed makes each entry fire once per run; an entry whose rule does not
					// match stays unplayed and is rechecked every frame.
					if (gasha_time >= gasha_ses[i].PlayTime && !gasha_ses[i].IsPlayed && gasha_ses[i].IsValid(character, cut_in, spot_light))
					{
						// Voices pass the id as both arguments and keep no handle, so pause_se and
						// the loop stop below never touch them.
						if (gasha_ses[i].IsVoice)
						{
							SingletonMonoBehaviour<SoundManager>.Instance.Play2dVoice(gasha_ses[i].SeId, gasha_ses[i].SeId);
						}
						else
						{
							gasha_ses[i].SePlayOperation = SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(gasha_ses[i].SeId, gasha_ses[i].IsLoop);
						}
						gasha_ses[i].IsPlayed = true;
					}
					// Clearing the handle afterwards limits StopSE to one call per loop and hides
					// the entry from pause_se, replay_se and StopSeAll.
					if (gasha_time >= gasha_ses[i].StopTime && gasha_ses[i].IsLoop && gasha_ses[i].SePlayOperation != null)
					{
						SingletonMonoBehaviour<SoundManager>.Instance.StopSE(gasha_ses[i].SePlayOperation);
						gasha_ses[i].SePlayOperation = null;
					}
				}
			}
		}
		else
		{
			stop_time += Time.deltaTime;
			// After 5 idle seconds, playback resumes from the 15 s mark on its own, with no button
			// sound.
			if (stop_time >= 5f)
			{
				Replay(0);
			}
		}
	}

	private void LateUpdate()
	{
		if (request_stop_late_update)
		{
			// Shows the button and plays a fixed show sound, keeping its handle for StopSeAll; the
			// Jj and Homura variants also play a fixed voice id.
			if (GashaPushButton.Instance != null)
			{
				GashaPushButton.Instance.gameObject.SetActive(true);
			}
			gasha_se_push_button_show = SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(100022, false);
			if (push_button == GashaPush.Jj)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.Play2dVoice(100034, 100034);
			}
			else if (push_button == GashaPush.Homura)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.Play2dVoice(100035, 100035);
			}
			// Stopping the animations makes is_playing false, so from the next frame Update counts
			// down toward an automatic Replay(0).
			stop();
			pause_se();
			is_end_stop = true;
			request_stop_late_update = false;
		}
	}

	public void SetGashaSes(GashaSeData[] _gasha_ses)
	{
		gasha_ses = _gasha_ses;
	}

	/// <summary>
	/// SetGashaSes must be called first, because gasha_ses is read here with no null check. Seeks
	/// all states to 0 and clears per-run state so every entry can fire again; it does not start
	/// the animations.
	/// </summary>
	public void Init()
	{
		gasha_time = 0f;
		request_stop_late_update = false;
		is_end_stop = false;
		set_animation_gasha_time(gasha_time);
		for (int i = 0; i < gasha_ses.Length; i++)
		{
			gasha_ses[i].IsPlayed = false;
			gasha_ses[i].SePlayOperation = null;
		}
		gasha_se_push_button_show = null;
		gasha_se_push_button_on = null;
		if (GashaPushButton.Instance != null)
		{
			GashaPushButton.Instance.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the matching images and stores the values Update and IsValid filter sounds by;
	/// push_button arms the 15 s pause for the run.
	/// </summary>
	public void SetStageEffects(GashaCharacter _character, GashaCutIn _cut_in, GashaSpotLight _spot_light, GashaPush _push_button)
	{
		set_character(_character);
		set_cut_in(_cut_in);
		set_spot_light(_spot_light);
		character = _character;
		cut_in = _cut_in;
		spot_light = _spot_light;
		push_button = _push_button;
	}

	public bool IsEndGashaTime()
	{
		return gasha_time >= MAX_GASHA_TIME;
	}

	public void SetActiveGashaCamera(bool _is_active)
	{
		gasha_camera.gameObject.SetActive(_is_active);
	}

	/// <summary>
	/// Assigning time to every collected state keeps the clips in step, and gasha_time follows so
	/// sound timing matches the picture.
	/// </summary>
	private void set_animation_gasha_time(float _gasha_time)
	{
		foreach (AnimationState animation_state in list_animation_state)
		{
			animation_state.time = _gasha_time;
		}
		gasha_time = _gasha_time;
	}

	private void play()
	{
		gasha_animation_main.Play();
		gasha_animation_ring_up.Play();
		gasha_animation_ring_down.Play();
		gasha_animation_ring_shadow_up.Play();
		gasha_animation_ring_shadow_down.Play();
		gasha_animation_light_red_and_blue.Play();
		gasha_animation_light_rainbow_and_gold.Play();
	}

	private void stop()
	{
		gasha_animation_main.Stop();
		gasha_animation_ring_up.Stop();
		gasha_animation_ring_down.Stop();
		gasha_animation_ring_shadow_up.Stop();
		gasha_animation_ring_shadow_down.Stop();
		gasha_animation_light_red_and_blue.Stop();
		gasha_animation_light_rainbow_and_gold.Stop();
	}

	/// <summary>
	/// Stops only handles that have not finished. Voices are not held as handles here, so they are
	/// stopped by type through Stop2dVoice.
	/// </summary>
	public void StopSeAll()
	{
		if (gasha_ses == null)
		{
			return;
		}
		for (int i = 0; i < gasha_ses.Length; i++)
		{
			if (gasha_ses[i].SePlayOperation != null && gasha_ses[i].SePlayOperation.State != STATE_SE_PLAY_OPERATION.Finish)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.StopSE(gasha_ses[i].SePlayOperation);
			}
		}
		if (gasha_se_push_button_show != null && gasha_se_push_button_show.State != STATE_SE_PLAY_OPERATION.Finish)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.StopSE(gasha_se_push_button_show);
		}
		if (gasha_se_push_button_on != null && gasha_se_push_button_on.State != STATE_SE_PLAY_OPERATION.Finish)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.StopSE(gasha_se_push_button_on);
		}
		SingletonMonoBehaviour<SoundManager>.Instance.Stop2dVoice(TYPE_VOICE.Menu);
	}

	/// <summary>
	/// Pauses running non-voice entries, including any started earlier in the same frame before
	/// LateUpdate's pause.
	/// </summary>
	public void pause_se()
	{
		if (gasha_ses == null)
		{
			return;
		}
		for (int i = 0; i < gasha_ses.Length; i++)
		{
			if (gasha_ses[i].SePlayOperation != null && gasha_ses[i].SePlayOperation.State != STATE_SE_PLAY_OPERATION.Finish)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PauseSE(gasha_ses[i].SePlayOperation);
			}
		}
	}

	/// <summary>
	/// Resumes the handles that pause_se paused; finished or cleared handles are skipped.
	/// </summary>
	private void replay_se()
	{
		if (gasha_ses == null)
		{
			return;
		}
		for (int i = 0; i < gasha_ses.Length; i++)
		{
			if (gasha_ses[i].SePlayOperation != null && gasha_ses[i].SePlayOperation.State != STATE_SE_PLAY_OPERATION.Finish)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.ReplaySE(gasha_ses[i].SePlayOperation);
			}
		}
	}

	/// <summary>
	/// Only the main animation counts; the other six are always started and stopped with it.
	/// </summary>
	private bool is_playing()
	{
		if (gasha_animation_main.isPlaying)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Does nothing while the main animation plays, so repeated calls cannot restart it. _se_type 1
	/// also plays a fixed button sound whose handle StopSeAll can stop; 0 and other values play
	/// nothing.
	/// </summary>
	public void Replay(int _se_type)
	{
		if (!is_playing())
		{
			if (GashaPushButton.Instance != null)
			{
				GashaPushButton.Instance.gameObject.SetActive(false);
			}
			play();
			replay_se();
			// Written after play() so the restarted states sit at 15 s; is_end_stop stays true, so
			// the pause does not repeat.
			set_animation_gasha_time(PUSH_BUTTON_GASHA_TIME);
			stop_time = 0f;
			switch (_se_type)
			{
			case 0:
				break;
			case 1:
				gasha_se_push_button_on = SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(100023, false);
				break;
			}
		}
	}

	private void add_animation_state(Animation _animation)
	{
		foreach (AnimationState item in _animation)
		{
			list_animation_state.Add(item);
		}
	}

	private void set_character(GashaCharacter _character)
	{
		// Hides every character image first so exactly one is left visible; a value outside the
		// enum falls back to Jj.
		image_character_jj.SetActive(false);
		image_character_karina.SetActive(false);
		image_character_layla.SetActive(false);
		image_character_homura.gameObject.SetActive(false);
		switch (_character)
		{
		case GashaCharacter.Jj:
			image_character_jj.SetActive(true);
			break;
		case GashaCharacter.Karina:
			image_character_karina.SetActive(true);
			break;
		case GashaCharacter.Layla:
			image_character_layla.SetActive(true);
			break;
		case GashaCharacter.Homura:
			image_character_homura.gameObject.SetActive(true);
			break;
		default:
			image_character_jj.SetActive(true);
			break;
		}
	}

	private void set_cut_in(GashaCutIn _cut_in)
	{
		// Both cut-in images are hidden first, so None leaves neither visible.
		image_cut_in_hamster_hot.SetActive(false);
		image_cut_in_hamster_mechanical.SetActive(false);
		switch (_cut_in)
		{
		case GashaCutIn.None:
			break;
		case GashaCutIn.Hot:
			image_cut_in_hamster_hot.SetActive(true);
			break;
		case GashaCutIn.Mechanical:
			image_cut_in_hamster_mechanical.SetActive(true);
			break;
		}
	}

	private void set_spot_light(GashaSpotLight _light)
	{
		// Both lights are hidden first, so None leaves neither visible.
		image_spot_light_red_and_blue.SetActive(false);
		image_spot_light_rainbow_and_gold.SetActive(false);
		switch (_light)
		{
		case GashaSpotLight.None:
			break;
		case GashaSpotLight.RedAndBlue:
			image_spot_light_red_and_blue.SetActive(true);
			break;
		case GashaSpotLight.RainbowAndGold:
			image_spot_light_rainbow_and_gold.SetActive(true);
			break;
		}
	}

	private bool is_push_button()
	{
		if (push_button == GashaPush.None)
		{
			return false;
		}
		return true;
	}
}
