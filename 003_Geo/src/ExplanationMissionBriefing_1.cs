/*
 * Drives a three-message briefing explanation: each message is played to completion through talk,
 * then a line and up arrow mark a screen region and the coroutine waits on wait_trigger. Tap
 * collision is enabled while a message plays and disabled once the line and arrow are placed, and
 * the line and arrow are hidden again before the next message. The first region is placed from the
 * top-right screen anchor; the others use fixed coordinates. Message text is read from
 * TextDataManager each time get_text is called.
 */
using System.Collections;
using System.Collections.Generic;


public class ExplanationMissionBriefing_1 : ExplanationControllerBase {
	public ExplanationMissionBriefing_1(UIExplanationRoot _explanation_root) : base(_explanation_root) {
	}


	protected override IEnumerator execute() {
		yield return null;
		UnityEngine.Vector3 _top_right;
		IEnumerator _enumerator_talk = null;
		IEnumerator _enumerator_wait_trigger = null;

		// 初期設定 //
		explanation_root.Init();
		explanation_root.SetActiveTalkCharacterImage(false);					// 感情設定アイコン 非表示
		explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, 10));		// 話者名／敵名 設定（利用しない場合は省略で OK）
		explanation_root.SetActiveTapCollision(true);

		// トークメッセージ表示
		explanation_root.SetActiveTalk(true);
		_enumerator_talk = talk( get_text(1) );
		// Unlike a single MoveNext, this loop waits until the whole message has been stepped
		// through before the line and arrow appear.
		while(_enumerator_talk.MoveNext()){yield return null;}


		// 説明ライン／矢印　表示
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		_top_right = UIManager.AnchorPosition(AnchorHoriz.Right, AnchorVert.Top);
		// Offsetting from the anchor keeps the box near the top-right corner for any screen size;
		// for example, an anchor at (960, 540) puts it at (800, 270).
		set_active_line_and_arrow(_top_right.x - 160, _top_right.y - 270, 200f, 200f, ArrowPosY.Up);	// 全リスト上
		explanation_root.SetActiveTapCollision(false);

		// トリガー表示待受
		_enumerator_wait_trigger = wait_trigger();
		// call_action(0) is issued after wait_trigger is created but before the trigger enumerator
		// is first advanced.
		call_action(0);
		while(_enumerator_wait_trigger.MoveNext()){yield return null;}


		// NEXT ／矢印 ver.2 //
		explanation_root.SetActiveTapCollision(true);
		explanation_root.SetActiveLine(false);
		explanation_root.SetActiveArrow(false);

		// 再表示を行う前に、わずかに待つ ////
		var _real_time = UnityEngine.Time.realtimeSinceStartup;
		// realtimeSinceStartup is not affected by Time.timeScale, so this half-second pause still
		// elapses when game time is scaled or paused.
		while (UnityEngine.Time.realtimeSinceStartup - _real_time <= 0.5f) { yield return null; }
		/////////

		// トークメッセージ表示
		_enumerator_talk = talk( get_text(2) );
		while(_enumerator_talk.MoveNext()){yield return null;}

		// 説明ライン／矢印　表示
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		set_active_line_and_arrow(-188, 150, 1380f, 200f, ArrowPosY.Up);
		explanation_root.SetActiveTapCollision(false);

		// トリガー表示待受
		_enumerator_wait_trigger = wait_trigger();
		while(_enumerator_wait_trigger.MoveNext()){yield return null;}


		// NEXT ／矢印 ver.2 //
		explanation_root.SetActiveTapCollision(true);
		explanation_root.SetActiveLine(false);
		explanation_root.SetActiveArrow(false);

		// トークメッセージ表示
		// NEXT ／矢印 //
		_enumerator_talk = talk( get_text(3) );
		while(_enumerator_talk.MoveNext()){yield return null;}

		// The talk box is hidden for the last step, so only the line and arrow remain while
		// waiting.
		explanation_root.SetActiveTalk(false);
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		set_active_line_and_arrow(410,-450,455,136, ArrowPosY.Up);
		explanation_root.SetActiveTapCollision(false);

		// トリガー表示待受
		_enumerator_wait_trigger = wait_trigger();
		while(_enumerator_wait_trigger.MoveNext()){yield return null;}
		explanation_root.SetActiveLine(false);
		explanation_root.SetActiveArrow(false);

	}

	private string[] get_text(int _id) {
		switch(_id) {
		case 1: return text_01();
		case 2: return text_02();
		case 3: return text_03();
		default: return null;
		}
	}

	////	TEXT	////
	private string[] text_01() {
		return new string[]{ Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 44) };
	}
	private string[] text_02() {
		return new string[]{ Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 45) };
	}
	/// <summary>
	/// Returns two entries, message 46 then message 47, for the third step's talk.
	/// </summary>
	private string[] text_03() {
		return new string[]{ 
			Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 46),
			Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 47)
		};
	}
}
