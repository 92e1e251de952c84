/// <summary>
/// 瀕死メニューのボタン1つ分の設定.
/// </summary>
public class DeadStateButtonParameter
{
	/// <summary>
	/// 選択時に通知するボタンID.
	/// </summary>
	public int buttonId { get; private set; }

	/// <summary>
	/// ボタンの文言.
	/// </summary>
	public string text { get; private set; }

	public DeadStateButtonParameter( int _button_id, string _text )
	{
		buttonId = _button_id;
		text = _text;
	}
}
