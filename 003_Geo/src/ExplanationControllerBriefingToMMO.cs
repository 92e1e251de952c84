/*
 * Plays a two-part explanation in the same shape as its sibling controller. Each talk holds two
 * strings, so each part needs two taps before its arrow appears. The second arrow uses different
 * anchor offsets. The callback receives 0 and then 1 just before each wait on Trigger. The base
 * Update steps execute once per frame, and exhausting it lets the base close the window. The
 * character slide is overridden to run from 1250 to 550.
 */
#pragma warning disable 1591

using UnityEngine;
using System.Collections;

/// <summary>説明専用Controller</summary>
public class ExplanationControllerBriefingToMMO : ExplanationControllerBase
{
	#region const

	/// <summary>ヒマラヤエリアのAreaID</summary>
	public const int HIMALAYA_AREA_ID = 1;
	/// <summary>首都のFieldPlayerSpawnID</summary>
	public const FieldPlayerSpawnID ID_MMO_CITY = FieldPlayerSpawnID.ID_10;
	
	#endregion

	#region default methods

	/// <summary>Constructor</summary>
	public ExplanationControllerBriefingToMMO(UIExplanationRoot _explanation_root) : base(_explanation_root)
	{
		// 何もしない
	}

	/// <summary>プロパティ : Character演出開始座標</summary>
	protected override int characterMoveStart { get { return 1250; } }
	/// <summary>プロパティ : Character演出終了座標</summary>
	protected override int characterMoveFinish { get { return 550; } }

	#endregion

	#region private methods

	/// <summary>演出メイン</summary>
	protected override IEnumerator execute()
	{
		// The first Update only reaches this yield, so the visible setup begins one frame later.
		// This Init follows the one Open already ran.
		yield return null;

		// 初期化
		this.explanation_root.Init();

		// {{{ -------------------- Talk 1

		// Sprite「karina」
		IEnumerator _enumerator_load = this.set_sprite(UIExplanationRoot.ExplanationCharacter.karina);
		// Waits, one frame per poll, until the character sprite reports that it has loaded. After
		// that the image and tap collision are enabled.
		while(_enumerator_load.MoveNext()){ yield return null; }
		
		// talkバックを再度表示
		this.explanation_root.SetActiveTalkCharacterImage(true);
		this.explanation_root.SetActiveTapCollision(true);
		
		// Character演出
		this.explanation_root.SetPositionTalkCharacterImage(this.characterMoveStart);
		IEnumerator _enumerator_move = this.wait_move_character_x(this.characterMoveStart, this.characterMoveFinish, this.characterMoveSpeed);
		// The slide passes through 1170 down to 610 at speed 80, one frame each, and is then
		// clamped to 550.
		while(_enumerator_move.MoveNext()){ yield return null; }
		
		// 名前名称設定
		this.explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName, 5));
		
		// talk「1」
		this.explanation_root.SetActiveTalk(true);
		IEnumerator _enumerator_talk = this.talk(this.get_text(1));
		// Two strings are shown in turn, so the player taps twice before the first arrow appears.
		while(_enumerator_talk.MoveNext()){ yield return null; }
		
		// backword終了
		this.explanation_root.SetActiveTalkCharacterImage(false);
		this.explanation_root.SetActiveTalk(false);
		
		// 矢印設定
		this.explanation_root.SetActiveLine(true);
		this.explanation_root.SetActiveArrow(true);
		this.set_active_line_and_arrow(-370, 50, 470, 110);
		
		// talkコリジョン禁止
		this.explanation_root.SetActiveTapCollision(false);
		
		// Trigger待機cor開始
		IEnumerator _enumerator_wait_trigger = this.wait_trigger();
		// The number passed tells the callback which trigger wait is about to begin. The flag is
		// only armed on the next MoveNext, so Trigger has to come in a later frame.
		this.call_action(0);
		while(_enumerator_wait_trigger.MoveNext()){ yield return null; }
		
		// talkコリジョン許可
		this.explanation_root.SetActiveTapCollision(true);
		
		// 矢印演出終了
		this.explanation_root.SetActiveLine(false);
		this.explanation_root.SetActiveArrow(false);
		
		// 2秒待機
		float _real_time = Time.realtimeSinceStartup;
		// Elapsed real time is compared with <= 2.0, so the loop yields until just over two
		// seconds have passed, whatever Time.timeScale is.
		while(Time.realtimeSinceStartup - _real_time <= 2.0f){ yield return null; }
		
		// backword開始
		this.explanation_root.SetActiveTalkCharacterImage(true);

		// Character演出
		this.explanation_root.SetPositionTalkCharacterImage(this.characterMoveStart);
		_enumerator_move = this.wait_move_character_x(this.characterMoveStart, this.characterMoveFinish, this.characterMoveSpeed);
		while(_enumerator_move.MoveNext()){ yield return null; }
		
		// talk「2」
		this.explanation_root.SetActiveTalk(true);
		_enumerator_talk = this.talk(this.get_text(2));
		// Two more taps are needed here, one for each string.
		while(_enumerator_talk.MoveNext()){ yield return null; }

		// backword終了
		this.explanation_root.SetActiveTalkCharacterImage(false);
		this.explanation_root.SetActiveTalk(false);
		
		// 矢印設定
		this.explanation_root.SetActiveLine(true);
		this.explanation_root.SetActiveArrow(true);
		Vector3 _center_bottom = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Bottom);
		// Relative to the bottom-centre anchor (cx, cy), Up placement puts the arrow at
		// (cx-330-235-10, cy+390+55+10) = (cx-575, cy+455).
		this.set_active_line_and_arrow(_center_bottom.x - 330, _center_bottom.y + 390, 470, 110);

		// talkコリジョン禁止
		this.explanation_root.SetActiveTapCollision(false);

		// Trigger待機cor開始
		_enumerator_wait_trigger = this.wait_trigger();
		this.call_action(1);
		while(_enumerator_wait_trigger.MoveNext()){ yield return null; }

		// 矢印演出終了
		this.explanation_root.SetActiveLine(false);
		// After the line and arrow are hidden, the iterator ends, and the base Update then calls
		// Close.
		this.explanation_root.SetActiveArrow(false);

		// }}} -------------------- Talk 1
	}

	/// <summary>テキスト取得</summary>
	private string[] get_text(int _id)
	{
		// Only ids 1 and 2 are asked for; any other id returns null.
		switch(_id)
		{
			case 1: return this.text_01();
			case 2: return this.text_02();
			default: return null;
		}
	}

	/// <summary>テキスト取得 : id = 1</summary>
	private string[] text_01()
	{
		return new string[]
		{
			Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 59),
			Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 60),
		};
	}

	/// <summary>テキスト取得 : id = 2</summary>
	private string[] text_02()
	{
		return new string[]
		{
			Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 61),
			Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 62),
		};
	}

	#endregion
}
