/*
 * Holds one navigation entry. It keeps a speaker name and a message, each run through
 * SpecialCharConverter and wrapped in a white ChatText, along with a voice id and a display time.
 * All four are set once in the constructor, since every setter is private.
 */
using UnityEngine;

/// <summary>
/// ナビゲーション項目
/// </summary>
public class NavigationText
{
	public NavigationText( string _character_name, string _message, int _voice_id, float _draw_time ) {
		ChatText ct = new ChatText();
		ct.SetText( SpecialCharConverter.Convert( _character_name ), ChatText.FILTER_COLOR.white );
		this.character_name = ct;
		ct = new ChatText();
		ct.SetText( SpecialCharConverter.Convert( _message ), ChatText.FILTER_COLOR.white );
		this.message		= ct;
		// UIBtlNavigationWindow treats a voice id of 0 as no voice to play.
		this.voice_id		= _voice_id;
		this.draw_time		= _draw_time;
	}
	/// <summary>
	/// キャラクター名.
	/// </summary>
	public ChatText character_name { get; private set; }

	/// <summary>
	/// メッセージ.
	/// </summary>
	public ChatText message { get; private set; }

	/// <summary>
	/// 声ID.
	/// </summary>
	public int voice_id { get; private set; }

	/// <summary>
	/// 描画時間.
	/// </summary>
	public float draw_time { get; private set; }
}
