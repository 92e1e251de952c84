/*
 * Runs a three-step guided explanation as a coroutine. The karina character image is loaded and
 * slid in along x. Then, for each of three NPC messages, a talk box is shown, a line and up arrow
 * are placed around a screen region, and the coroutine waits on wait_trigger before moving to the
 * next region. The three message arrays are built when the controller is constructed and are
 * picked by get_text.
 */
using System.Collections;
using System.Collections.Generic;

public class ExplanationControllerOrderRecieveMenu : ExplanationControllerBase {

	/// <summary>
	/// Field initializers run at construction, so each message is read from TextDataManager once
	/// per controller instance, and later reads of these arrays return that same text.
	/// </summary>
	private readonly string[] text_01 = new string[]{ Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 42) };
	private readonly string[] text_02 = new string[]{ Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 43) };
	private readonly string[] text_03 = new string[]{ Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 50) };

	public ExplanationControllerOrderRecieveMenu(UIExplanationRoot _explanation_root) : base(_explanation_root) {

	}

	protected override IEnumerator execute() {
		yield return null;
		IEnumerator _enumerator_move = null;
		IEnumerator _enumerator_talk = null;
		IEnumerator _enumerator_wait_trigger = null;
		IEnumerator _enumerator_load = null;

		// 初期化 //
		explanation_root.Init();

		// カリナ画像設定 //
		_enumerator_load = set_sprite(UIExplanationRoot.ExplanationCharacter.karina);
		// Sprite loading is stepped one frame at a time, and the image is shown only after the
		// load enumerator has finished.
		while (_enumerator_load.MoveNext()) { yield return null; }

		// カリナ画像　表示 //
		explanation_root.SetActiveTalkCharacterImage(true);

		// コリジョン有効化 //
		explanation_root.SetActiveTapCollision(true);

		// カリナ画像　移動設定 //
		explanation_root.SetPositionTalkCharacterImage(characterMoveStart);
		// The image is first placed at characterMoveStart so the slide always begins from the same
		// point, then moved to characterMoveFinish at characterMoveSpeed.
		_enumerator_move = wait_move_character_x(characterMoveStart, characterMoveFinish, characterMoveSpeed);
		while (_enumerator_move.MoveNext()) { yield return null; }

		// トークメッセージ表示 //
		explanation_root.SetActiveTalk(true);
		explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, 5));
		_enumerator_talk = talk(get_text(1));
		// The talk enumerator is advanced just once, not looped, so the coroutine does not wait
		// for the message to finish; the pacing comes from the wait_trigger loop below.
		_enumerator_talk.MoveNext();

		// コリジョン無効化
		explanation_root.SetActiveTapCollision(false);

		// 説明ライン／矢印表示
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		// Width and height each add frameDetachRange twice. For example, with frameDetachRange 10
		// this box is 360 by 930, placed with x -376 and y -54.
		set_active_line_and_arrow(-376f, -54f, 340f + frameDetachRange * 2f, 910f + frameDetachRange * 2f, ArrowPosY.Up);

		// 表示トリガー入力待ち
		_enumerator_wait_trigger = wait_trigger();
		while (_enumerator_wait_trigger.MoveNext()) { yield return null; }


		// NEXT　矢印／説明ライン　移動　//
		explanation_root.SetActiveLine(false);
		explanation_root.SetActiveArrow(false);

		// カリナ画像 //
		explanation_root.SetActiveTalkCharacterImage(true);

		// トークメッセージ表示 //
		explanation_root.SetActiveTalk(true);
		explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, 5));
		_enumerator_talk = talk(get_text(2));
		_enumerator_talk.MoveNext();

		// 説明ライン／矢印表示
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		set_active_line_and_arrow(160f, 190f, 1240f + frameDetachRange * 2f, 220f + frameDetachRange * 2f, ArrowPosY.Up);

		// 表示トリガー入力待ち
		_enumerator_wait_trigger = wait_trigger();
		while (_enumerator_wait_trigger.MoveNext()) { yield return null; }


		// NEXT　矢印／説明ライン　移動　//
		explanation_root.SetActiveTalkCharacterImage(true);
		explanation_root.SetActiveLine(false);
		explanation_root.SetActiveArrow(false);

		// トークメッセージ表示 //
		explanation_root.SetActiveTalk(true);
		explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, 5));
		_enumerator_talk = talk(get_text(3));
		_enumerator_talk.MoveNext();

		// コリジョン無効化
		explanation_root.SetActiveTapCollision(false);

		// 説明ライン／矢印表示
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		// This last region adds frameDetachRange once rather than twice to its width and height.
		set_active_line_and_arrow(155f, -45f, 1000f + frameDetachRange, 120f + frameDetachRange, ArrowPosY.Up);

		// 表示トリガー入力待ち
		_enumerator_wait_trigger = wait_trigger();
		while (_enumerator_wait_trigger.MoveNext()) { yield return null; }
	}

	/// <summary>
	/// Maps steps 1 to 3 to the prebuilt arrays; any other id gives null.
	/// </summary>
	private string[] get_text(int _id) {
		switch(_id) {
		case 1: return text_01;
		case 2: return text_02;
		case 3: return text_03;
		default: return null;
		}
	}
}
