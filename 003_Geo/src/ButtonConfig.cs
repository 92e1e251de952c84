//
// ボタン設定
//
using Newtonsoft.Json;


/// <summary>
/// Player option holding which action buttons are shown; the field is never null once the object is
/// constructed.
/// </summary>
public class ButtonConfig
{
	/// <summary>
	/// ボタン表示設定
	/// </summary>
	public ActionButtons	actionButtons = new ActionButtons();
}
