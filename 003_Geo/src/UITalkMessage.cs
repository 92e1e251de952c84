/*
 * Drives the NPC talk window. Begin or SetTalkData loads a TalkData, each tap on the message
 * advances one NpcText, and after the last text the choices are shown or the talk ends. Update
 * watches the choice objects: once one is selected, all are hidden, and once any reports IsEnd,
 * the talk ends unless ContinueTalk or ContinueTalkWithHide has set is_continue in the meantime.
 * prepare looks up the UI objects on first use and keeps them. End hides everything, stops the
 * voice and runs the end callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// NPC との会話ウィンドウ（UI ルート TalkUI）. 話す内容を1つずつ送り、最後に選択肢があれば出す.
/// 選択肢の処理が ContinueTalk / ContinueTalkWithHide を呼べば会話は続き、呼ばなければ終わる.
/// </summary>
public class UITalkMessage : SingletonMonoBehaviour<UITalkMessage>
{
	// パス関連
	private const string PATH_ROOT			= "TalkUI";
	private const string PATH_MESSAGE		= "TalkUI/Message";
	private const string PATH_NAME_TEXT		= "TalkUI/Message/Name";
	private const string PATH_MESSAGE_TEXT	= "TalkUI/Message/Text";

	private GameObject root_object;
	private GameObject message_object;
	private Text name_text;
	private Text message_text;
	private CommonButton message_button;
	private TalkChoice[] a_choice;
	private TalkCharacterImage character_image;

	private TalkData current_talk_data;
	/// <summary>
	/// Index into current_talk_data.texts of the line on screen; a value past the end means every
	/// line has been shown.
	/// </summary>
	private int current_text_index;
	private Action end_callback;
	/// <summary>
	/// Set from a choice's handler; Update reads and clears it when the choices finish.
	/// </summary>
	private bool is_continue;

	/// <summary> 会話中か（隠している間も会話中） </summary>
	public bool isTalking { get; private set; }

	/// <summary> 選択肢を表示しているか </summary>
	public bool is_visible_choices { get; private set; }

	#region Unity method

	private void Awake()
	{
		SetParent("UIManager");
	}

	private void Update()
	{
		// There is nothing to watch until prepare has built the choices and a talk is running.
		if (!isTalking || a_choice == null)
		{
			return;
		}

		bool is_choice_end = false;
		foreach (TalkChoice choice in a_choice)
		{
			choice.Update();
			if (choice.IsEnd)
			{
				is_choice_end = true;
			}
		}

		// 選んだ選択肢を隠し終えて処理を呼んだ後. 続ける指示が無ければ会話を終える.
		if (is_choice_end)
		{
			// IsEnd flags are reset first so the same finish is not handled again on the next
			// frame.
			foreach (TalkChoice choice in a_choice)
			{
				choice.IsEnd = false;
			}
			is_visible_choices = false;
			// ContinueTalk must be called before the choices report IsEnd for the talk to go on;
			// otherwise the talk ends here.
			if (!is_continue)
			{
				End();
			}
			is_continue = false;
			return;
		}

		// 選んだら全ての選択肢を隠す（処理は隠し終えてから）
		if (is_visible_choices)
		{
			foreach (TalkChoice choice in a_choice)
			{
				if (choice.IsSelectedChoice)
				{
					hide_choices();
					break;
				}
			}
		}
	}

	#endregion

	#region public method

	/// <summary>
	/// UI の取得と初期化. UI が無い時は何もしない.
	/// </summary>
	public void Init()
	{
		if (!prepare())
		{
			return;
		}
		foreach (TalkChoice choice in a_choice)
		{
			choice.Init();
		}
		character_image.Initalize();
		current_talk_data = null;
		isTalking = false;
		is_visible_choices = false;
		is_continue = false;
		root_object.SetActive(false);
	}

	/// <summary>
	/// 会話開始. 終わった時に _end_callback を呼ぶ.
	/// </summary>
	public void Begin(TalkData _talk_data, Action _end_callback)
	{
		if (!prepare())
		{
			return;
		}
		// Replaces any earlier callback without calling it.
		end_callback = _end_callback;
		isTalking = true;
		is_continue = false;
		root_object.SetActive(true);
		SetTalkData(_talk_data);
	}

	/// <summary>
	/// 話す内容を差し替えて最初から表示する（隠していた時は再び表示する）.
	/// </summary>
	public void SetTalkData(TalkData _talk_data)
	{
		if (!prepare())
		{
			return;
		}
		current_talk_data = _talk_data;
		current_text_index = 0;
		is_continue = false;
		// Choices left from an earlier TalkData are cleared so they cannot fire on the new one.
		clear_choices();

		root_object.SetActive(true);
		message_object.SetActive(true);
		// A null TalkData shows an empty name and, through show_text, goes straight to
		// on_end_texts, which ends a running talk.
		name_text.text = (_talk_data != null) ? _talk_data.name : string.Empty;
		show_text();
	}

	/// <summary> 選択肢の処理の後も会話を続ける </summary>
	public void ContinueTalk()
	{
		is_continue = true;
	}

	/// <summary> 会話を続けたまま、いったん隠す（他のメニューを開く時） </summary>
	public void ContinueTalkWithHide()
	{
		is_continue = true;
		// isTalking stays true while hidden; SetTalkData or Begin shows the window again.
		if (root_object != null)
		{
			root_object.SetActive(false);
		}
	}

	/// <summary> 会話終了 </summary>
	public void End()
	{
		if (!isTalking)
		{
			return;
		}
		isTalking = false;
		is_visible_choices = false;
		is_continue = false;
		current_talk_data = null;
		if (a_choice != null)
		{
			foreach (TalkChoice choice in a_choice)
			{
				choice.End();
			}
		}
		if (root_object != null)
		{
			root_object.SetActive(false);
		}
		SingletonMonoBehaviour<SoundManager>.Instance.Stop2dVoice();

		// The callback is cleared before it runs, so a callback that starts a new talk with Begin
		// keeps that talk's callback, and a second End cannot run it again.
		Action callback = end_callback;
		end_callback = null;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary> 今の会話データ. 会話していない時は false </summary>
	public bool GetCurrentTalkData(out TalkData _talk_data)
	{
		_talk_data = current_talk_data;
		return (current_talk_data != null);
	}

	public void SetCharacterImage(string _sprite_name, TalkCharacterImage.PositionType _position)
	{
		if (!prepare())
		{
			return;
		}
		character_image.SetSpriteAndLoad(_sprite_name);
		character_image.SetPosition(_position);
	}

	/// <summary> 選択肢を灰色にして押せなくする </summary>
	public void SetChoiceGrayOut(int _index)
	{
		if (a_choice == null || _index < 0 || _index >= a_choice.Length)
		{
			return;
		}
		a_choice[_index].SetGrayOut();
	}

	public bool IsAnimationChoice()
	{
		if (a_choice == null)
		{
			return false;
		}
		foreach (TalkChoice choice in a_choice)
		{
			if (choice.IsAnimation())
			{
				return true;
			}
		}
		return false;
	}

	public Vector3 GetButtonPos(int _index)
	{
		if (a_choice == null || _index < 0 || _index >= a_choice.Length)
		{
			return Vector3.zero;
		}
		return a_choice[_index].buttonPosition;
	}

	#endregion

	#region private method

	private bool prepare()
	{
		if (root_object != null)
		{
			return true;
		}
		GameObject root = UIManager.FindChildObject(PATH_ROOT);
		GameObject message = UIManager.FindChildObject(PATH_MESSAGE);
		GameObject name = UIManager.FindChildObject(PATH_NAME_TEXT);
		GameObject text = UIManager.FindChildObject(PATH_MESSAGE_TEXT);
		// All four objects must exist; otherwise nothing is cached and the lookup is tried again
		// on the next call.
		if (root == null || message == null || name == null || text == null)
		{
			return false;
		}
		root_object = root;
		message_object = message;
		name_text = name.GetComponent<Text>();
		message_text = text.GetComponent<Text>();
		message_button = message.GetComponent<CommonButton>();

		// Allocates the full TALK_CHOICES_MAX slots whatever a TalkData offers.
		a_choice = new TalkChoice[TalkChoice.TALK_CHOICES_MAX];
		for (int i = 0; i < a_choice.Length; ++i)
		{
			a_choice[i] = new TalkChoice(i, UIManager.RelativeUIScale);
		}
		character_image = new TalkCharacterImage();
		return true;
	}

	private void show_text()
	{
		NpcText[] texts = (current_talk_data != null) ? current_talk_data.texts : null;
		// With no texts, or past the last line, the message is blanked before moving on.
		if (texts == null || current_text_index >= texts.Length)
		{
			message_text.text = string.Empty;
			on_end_texts();
			return;
		}

		NpcText npc_text = texts[current_text_index];
		message_text.text = SpecialCharConverter.Convert(npc_text.Text);
		// A VoiceId of zero or less means the line has no voice.
		if (0 < npc_text.VoiceId)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play2dVoice(npc_text.VoiceId, npc_text.VoiceId);
		}
		if (message_button != null)
		{
			message_button.SetResponse(new CommonButton.CommonCallback(on_tap_message));
		}
	}

	private void on_tap_message()
	{
		// Taps are ignored while choices are up, so the text index cannot move past the choice
		// step.
		if (is_visible_choices)
		{
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.Stop2dVoice();
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
		++current_text_index;
		show_text();
	}

	/// <summary> 最後まで話した. 選択肢があれば出し、無ければ終わる </summary>
	private void on_end_texts()
	{
		ChoiceData[] choices = (current_talk_data != null) ? current_talk_data.choices : null;
		if (choices == null || choices.Length == 0)
		{
			End();
			return;
		}

		int npc_id = current_talk_data.npc_id;
		// Example: with three choices and more slots, slots 0 to 2 get data and are shown and the
		// rest are cleared. Choices beyond the slot count are not shown, and a null entry leaves
		// its slot cleared.
		for (int i = 0; i < a_choice.Length; ++i)
		{
			if (i < choices.Length && choices[i] != null)
			{
				a_choice[i].SetChoice(npc_id, choices[i].label, choices[i].SeId, choices[i].callback);
				a_choice[i].ShowChoices();
			}
			else
			{
				a_choice[i].ClearChoiceData();
			}
		}
		// Set after the choices are shown, so taps on the message are ignored and Update starts
		// watching for a selection.
		is_visible_choices = true;
	}

	private void hide_choices()
	{
		foreach (TalkChoice choice in a_choice)
		{
			choice.HideChoices();
		}
	}

	private void clear_choices()
	{
		foreach (TalkChoice choice in a_choice)
		{
			choice.ClearChoiceData();
			choice.IsEnd = false;
		}
		is_visible_choices = false;
	}

	#endregion
}
