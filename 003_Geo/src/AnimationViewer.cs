/*
 * Previews animation clips on a character. Start loads clips from Resources, filters them by name
 * prefix and adds them to the character's Animation. OnGUI draws a paged clip list and speed,
 * pause and wrap buttons, but it only stores request strings, which the next Update consumes and
 * clears. In the Chara/Move layout, a matching clip on the Move Animation is started with each
 * character clip, and Update copies that clip's animated transform onto this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationViewer : MonoBehaviour {
	/// <summary>
	/// Resources root; load_animations appends relativePath to it, so an empty relativePath loads
	/// directly from "Animation/".
	/// </summary>
	private const string PATH_ANIMATION = "Animation/";
	private const string caption_path = "\"Resoureces/Animation/\"\nからの相対パスを指定する（空白の場合はAnimaitonディレクトリ直下）";
	private const string caption_prefix = ".animのファイル名に付いている接頭語\n指定した接頭語が付いているものをリストアップする";
	private const string caption_move = "MV_アニメーションを反映させるかどうか";
	private const string caption_old = "キャラクターの構成が古いもの（CharaとMoveがない）\nはこの項目を有効にしてください";
	private const float BUTTON_W = 250f;
	private const float BUTTON_H = 50f;
	private const float BUTTON_OPT_W = 100f;
	private const float BUTTON_OPT_H = 50f;
	/// <summary>
	/// Number of clip buttons per page in OnGUI.
	/// </summary>
	private const int BUTTON_LINE_LENGTH = 5;

	[Tooltip(caption_path)]
	[SerializeField]
	public string relativePath = string.Empty;
	[Tooltip(caption_prefix)]
	[SerializeField]
	public PREFIX prefix = PREFIX.All;
	[Tooltip(caption_move)]
	[SerializeField]
	public bool enableMove = true;
	[SerializeField]
	[Tooltip(caption_old)]
	public bool oldStructure;

	private Animation animation_chara;
	private Animation animation_move;
	/// <summary>
	/// Clip name chosen in OnGUI; an empty string means no pending request.
	/// </summary>
	private string request_name_chara = string.Empty;
	private Transform move_trs;
	/// <summary>
	/// State of the clip last started successfully; pause, wrap and speed changes are applied to
	/// it.
	/// </summary>
	private AnimationState last_state;
	/// <summary>
	/// Key of the dict_labels button pressed in OnGUI, handled by DoButtonWork in the next Update.
	/// </summary>
	private string request_option_button = string.Empty;
	private float play_speed = 1f;
	private PLAY_STATE play_state = PLAY_STATE.Stop;
	private WrapMode wrap_mode = WrapMode.Loop;
	private int page_no;
	/// <summary>
	/// Name fragments that mark a character clip as having a Move counterpart; play_start_mv swaps
	/// the fragment for "MV".
	/// </summary>
	private readonly string[] PLAYABLE_PREFIX = new string[] { "SKAC", "DAMG" };
	/// <summary>
	/// Each key is one option button. "Pause" and "Wrap" are intercepted by DoButtonWork before any
	/// lookup, so their 0 values are never used as speeds.
	/// </summary>
	private Dictionary<string, float> dict_labels = new Dictionary<string, float> {
		{ "x1.0", 1f },
		{ "x0.1", 0.1f },
		{ "x0.5", 0.5f },
		{ "x2.0", 2f },
		{ "Pause", 0f },
		{ "Wrap", 0f }
	};

	/// <summary>
	/// Finds the Animation components, or removes this component when the expected children or the
	/// character Animation are missing. It then registers the filtered clips and plays the first
	/// one.
	/// </summary>
	private void Start() {
		if (oldStructure) {
			animation_chara = transform.GetComponent<Animation>();
		} else {
			Transform chara = transform.FindChild("Chara");
			Transform move = transform.FindChild("Move");
			if (chara == null || move == null) {
				Object.Destroy(this);
				return;
			}
			// Child transform whose local position and rotation are animated by the Move clips;
			// Update reads it.
			move_trs = move.FindChild("CHARA_OFFSET/move");
			animation_chara = chara.GetComponent<Animation>();
			animation_move = move.GetComponent<Animation>();
		}
		if (animation_chara != null) {
			// Clearing the default clip leaves only the clips added by add_animations to be chosen
			// from the list.
			animation_chara.clip = null;
		} else {
			Object.Destroy(this);
			return;
		}
		if (animation_move != null) {
			animation_move.clip = null;
		}
		AnimationClip[] clips = load_animations();
		add_animations(clips);
		animation_chara.Play(clips[0].name);
	}

	private void Update() {
		if (request_name_chara != string.Empty) {
			play_start();
		}
		request_name_chara = string.Empty;
		// A zero position or identity rotation is not copied, so the object keeps its last
		// transform. With enableMove off, the Move clip is stopped and the object is put back at
		// the local origin.
		if (!oldStructure && move_trs != null) {
			if (enableMove) {
				Vector3 position = move_trs.localPosition;
				Quaternion rotation = move_trs.localRotation;
				if (position != Vector3.zero) {
					transform.localPosition = position;
				}
				if (rotation != Quaternion.identity) {
					transform.localRotation = rotation;
				}
			} else {
				if (animation_move != null) {
					animation_move.Stop();
				}
				transform.localPosition = Vector3.zero;
				transform.localRotation = Quaternion.identity;
			}
		}
		if (request_option_button != string.Empty) {
			DoButtonWork(request_option_button);
		}
		request_option_button = string.Empty;
		// Keeps the state label in sync when a Once clip ends by itself.
		if (!animation_chara.isPlaying) {
			play_state = PLAY_STATE.Stop;
		}
	}

	/// <summary>
	/// Pause switches between Play and Pause by setting the clip speed to 0 or back to play_speed;
	/// in Stop it does nothing. Wrap switches between Once and Loop.
	/// </summary>
	private void DoButtonWork(string _buttonName) {
		if (_buttonName == "Pause") {
			switch (play_state) {
			case PLAY_STATE.Play:
				play_state = PLAY_STATE.Pause;
				if (last_state != null) {
					last_state.speed = 0f;
				}
				break;
			case PLAY_STATE.Pause:
				play_state = PLAY_STATE.Play;
				if (last_state != null) {
					last_state.speed = play_speed;
				}
				break;
			default:
				break;
			}
			return;
		}
		if (_buttonName == "Wrap") {
			switch (wrap_mode) {
			case WrapMode.Once:
				wrap_mode = WrapMode.Loop;
				break;
			case WrapMode.Loop:
				wrap_mode = WrapMode.Once;
				break;
			default:
				wrap_mode = WrapMode.Default;
				break;
			}
			if (last_state != null) {
				last_state.wrapMode = wrap_mode;
			}
			return;
		}
		// Only the x-speed labels reach this point, e.g. "x0.5" sets the speed to 0.5.
		if (dict_labels.ContainsKey(_buttonName)) {
			ChangeAnimationSpeed(dict_labels[_buttonName]);
		}
	}

	/// <summary>
	/// The speed is applied at once only while playing. For example, pausing and then pressing x2.0
	/// keeps the clip at speed 0, and the next Play resumes it at speed 2.
	/// </summary>
	private void ChangeAnimationSpeed(float _spd) {
		play_speed = _spd;
		if (last_state != null && play_state == PLAY_STATE.Play) {
			last_state.speed = play_speed;
		}
	}

	private AnimationClip[] load_animations() {
		AnimationClip[] result = null;
		List<AnimationClip> list = new List<AnimationClip>();
		AnimationClip[] clips = Resources.LoadAll<AnimationClip>(PATH_ANIMATION + relativePath);
		foreach (AnimationClip clip in clips) {
			// The enum name is matched as a substring, e.g. PREFIX.SKAC keeps "SKAC_attack";
			// PREFIX.All keeps every clip.
			bool hasPrefix = clip.name.Contains(prefix.ToString());
			if (hasPrefix || prefix == PREFIX.All) {
				list.Add(clip);
			}
		}
		result = list.ToArray();
		return result;
	}

	private void add_animations(AnimationClip[] _anims) {
		foreach (AnimationClip clip in _anims) {
			animation_chara.AddClip(clip, clip.name);
		}
	}

	/// <summary>
	/// Rewinds the requested clip and applies the current speed and wrap mode before playing it.
	/// last_state and play_state change only if the clip really started.
	/// </summary>
	private void play_start() {
		AnimationState state = animation_chara[request_name_chara];
		state.time = 0f;
		state.speed = play_speed;
		state.wrapMode = wrap_mode;
		animation_chara.Play(request_name_chara);
		if (animation_chara.IsPlaying(request_name_chara)) {
			play_state = PLAY_STATE.Play;
			last_state = state;
			last_state.wrapMode = wrap_mode;
			play_start_mv();
		}
	}

	/// <summary>
	/// Builds the Move clip name from the first matching prefix and plays it with the same time,
	/// speed and wrap mode. It does nothing when there is no match, no Move Animation or no such
	/// clip.
	/// </summary>
	private void play_start_mv() {
		bool playable = false;
		string move_name = string.Empty;
		foreach (string playable_prefix in PLAYABLE_PREFIX) {
			if (request_name_chara.Contains(playable_prefix)) {
				playable = true;
				// e.g. "SKAC_01" becomes "MV_01"; Replace swaps every occurrence of the fragment.
				move_name = request_name_chara.Replace(playable_prefix, "MV");
				break;
			}
		}
		if (!playable || animation_move == null) {
			return;
		}
		AnimationState state = animation_move[move_name];
		if (state != null) {
			state.time = 0f;
			state.speed = play_speed;
			state.wrapMode = wrap_mode;
			animation_move.Play(move_name);
		}
	}

	private void OnGUI() {
		if (animation_chara == null) {
			return;
		}
		// Integer division plus one, e.g. 12 clips gives 12 / 5 + 1 = 3 pages.
		int page_count = animation_chara.GetClipCount() / BUTTON_LINE_LENGTH + 1;
		if (GUI.Button(new Rect(0f, Screen.height - BUTTON_OPT_H, BUTTON_OPT_W, BUTTON_OPT_H), "←")) {
			page_no--;
		}
		if (GUI.Button(new Rect(150f, Screen.height - BUTTON_OPT_H, BUTTON_OPT_W, BUTTON_OPT_H), "→")) {
			page_no++;
		}
		page_no = Mathf.Clamp(page_no, 0, page_count - 1);
		AnimationState selected = null;
		int index = 0;
		foreach (AnimationState state in animation_chara) {
			// States before the current page are skipped, and the loop stops once a full page is
			// drawn.
			if (index < page_no * BUTTON_LINE_LENGTH) {
				index++;
			} else {
				if (index >= (page_no + 1) * BUTTON_LINE_LENGTH) {
					break;
				}
				// The row is the position within the page, e.g. page_no 1 with index 7 gives y =
				// 50 * (7 - 5) = 100.
				Rect rect = new Rect(0f, 0f + BUTTON_H * (index - page_no * BUTTON_LINE_LENGTH), BUTTON_W, BUTTON_H);
				if (GUI.Button(rect, state.clip.name)) {
					selected = state;
				}
				index++;
			}
		}
		if (selected != null) {
			request_name_chara = selected.name;
		}
		string pressed = string.Empty;
		int row = 0;
		foreach (KeyValuePair<string, float> label in dict_labels) {
			Rect rect = new Rect(Screen.width - BUTTON_OPT_W, BUTTON_OPT_H * row, BUTTON_OPT_W, BUTTON_OPT_H);
			string caption;
			if (label.Key == "Pause") {
				// The caption names the action the button will perform, not the current state.
				caption = play_state == PLAY_STATE.Pause ? "Play" : "Pause";
			} else if (label.Key == "Wrap") {
				caption = wrap_mode == WrapMode.Once ? "Mode Switch\n [Loop] " : "Mode Switch\n [Once] ";
			} else {
				caption = label.Key;
			}
			if (GUI.Button(rect, caption)) {
				pressed = label.Key;
			}
			row++;
		}
		// A press already waiting for Update is not overwritten by a later OnGUI pass.
		if (request_option_button == string.Empty) {
			request_option_button = pressed;
		}
		Rect info_rect = new Rect(Screen.width - 200f, 0f, BUTTON_OPT_W, 150f);
		string info = "SPD -> x" + play_speed + "\n" + play_state.ToString() + "\nWrap -> " + wrap_mode.ToString() + "\nPage : " + (page_no + 1).ToString() + "/" + page_count.ToString();
		GUI.Label(info_rect, info);
	}

	private enum PLAY_STATE {
		Play = 0,
		Pause = 1,
		Stop = 2
	}

	public enum PREFIX {
		STOP = 0,
		MOVE = 1,
		SKAC = 2,
		DAMG = 3,
		All = 4
	}
}
