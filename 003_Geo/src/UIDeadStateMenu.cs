/*
 * Builds the dying-state menu's buttons from a list of parameters, reports the pressed button's id
 * through OnSelect, and shows the remaining link aid count. Each call to InitializeParameter
 * replaces the buttons built by the call before it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 瀕死メニュー. 設定されたボタンを並べ、押されたボタンのIDを OnSelect で通知する.
/// </summary>
public class UIDeadStateMenu : MonoBehaviour
{
	[SerializeField]
	private Text link_aid_limit_text = null;		// リンクエイド可能回数
	[SerializeField]
	private Transform button_root = null;			// ボタンを並べる親
	[SerializeField]
	private Button button_prefab = null;			// ボタンの元

	private List<Button> list_button = new List<Button>();

	/// <summary>
	/// ボタンが選択された時に呼ばれる(引数はボタンID).
	/// </summary>
	public event System.Action<int> OnSelect = ( _button_id ) => {};

	/// <summary>
	/// 表示中かどうか.
	/// </summary>
	public bool isActive { get { return gameObject.activeSelf; } }

	/// <summary>
	/// ボタンを生成する.
	/// </summary>
	public void InitializeParameter( List<DeadStateButtonParameter> _button_parameter )
	{
		// Old buttons are destroyed first, so repeated calls replace the buttons rather than add
		// to them; Destroy takes effect at the end of the frame.
		for( int i = 0; i < list_button.Count; ++i ) {
			Destroy( list_button[i].gameObject );
		}
		list_button.Clear();

		// With null parameters or no prefab, the menu is left empty rather than unchanged.
		if( null == _button_parameter || null == button_prefab ) {
			return;
		}

		for( int i = 0; i < _button_parameter.Count; ++i ) {
			DeadStateButtonParameter param = _button_parameter[i];
			Button button = Instantiate( button_prefab ) as Button;
			// Falls back to this object's transform when no button root is set; false keeps the
			// prefab's local layout.
			button.transform.SetParent( null != button_root ? button_root : transform, false );
			button.gameObject.SetActive( true );

			Text label = button.GetComponentInChildren<Text>();
			if( null != label ) {
				label.text = param.text;
			}

			// Copied into a local on each loop pass so each listener reports its own id, not the
			// last one.
			int button_id = param.buttonId;
			button.onClick.AddListener( () => OnSelect( button_id ) );
			list_button.Add( button );
		}
	}

	/// <summary>
	/// リンクエイド可能回数の表示.
	/// </summary>
	public void SetLinkAidLimit( int _link_aid_limit )
	{
		if( null != link_aid_limit_text ) {
			link_aid_limit_text.text = _link_aid_limit.ToString();
		}
	}

	/// <summary>
	/// 表示の切り替え.
	/// </summary>
	public void SetActive( bool _is_active )
	{
		gameObject.SetActive( _is_active );
	}
}
