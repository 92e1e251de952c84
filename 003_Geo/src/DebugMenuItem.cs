/*
 * Holds one titled row of debug buttons in a fixed-size array and draws the visible ones left to
 * right with IMGUI, calling each clicked button's callback with the row and the button.
 */
using UnityEngine;

public class DebugMenuItem
{
	//
	// Member Function.
	//
	public DebugMenuItem( string _title, int _itemNumber ) {
		Title = _title;
		a_buttons = new ButtonItem[_itemNumber];
	}
	public DebugMenuItem( string _title, ButtonItem _item ) {
		Title = _title;
		a_buttons = new ButtonItem[1];
		Add(_item);
	}
	
	public string Title { get; set; }
	
	/// <summary>
	/// Capacity is fixed by the constructor; once the row is full, the button is dropped and the
	/// unchanged count is returned.
	/// </summary>
	public int Add(ButtonItem _item)
	{
		if ( a_buttons.Length <= n_buttons ) {
			return n_buttons;
		}

		a_buttons[n_buttons] = _item;
		n_buttons++;
		return n_buttons;
	}
	
	public void DrawButtons(int _posY, int _posX, int _width, int _height, int _x_interval, GUIStyle _style)
	{
		for (int i = 0; i < n_buttons; i++) {
			ButtonItem item = a_buttons[i];

			// アイテムチェック
			if( null == item ) {
				continue;
			}
			if ( !item.IsEnableDisp ) {
				continue;
			}

			if (GUI.Button(new Rect(_posX, _posY, _width * item.WidthRate, _height), item.Caption, _style)) {
				// ボタンから登録されたコールバックを呼び出す
				if ( null != item.PushButtonCallback ) {
					item.PushButtonCallback( this, item );
				}
			}

			// The step is scaled by WidthRate and truncated; with an interval of 296 and a rate of
			// 0.5 the next button starts 148 further right, while hidden or null entries take no
			// space.
			_posX += (int)(_x_interval * item.WidthRate);
		}
	}
	//
	// Member Variable.
	//
	ButtonItem[] a_buttons;
	int n_buttons;
	public class ButtonItem
	{
		public delegate void OnPushButton( DebugMenuItem _ownerItem, ButtonItem _self );

		public OnPushButton PushButtonCallback;
		public float WidthRate = 1.0f;
		public ButtonItem(string _caption)
		{
			Caption = _caption;
		}

		public ButtonItem( string _caption, OnPushButton _callback )
		{
			Caption = _caption;
			PushButtonCallback = _callback;
		}

		public ButtonItem( string _caption, OnPushButton _callback, float _width_rate )
		{
			Caption = _caption;
			PushButtonCallback = _callback;
			WidthRate = _width_rate;
		}
		
		public string Caption { get; set; }

		public void EnableDisp( bool _b_is_disp ) {
			b_is_enable_disp = _b_is_disp;
		}

		public bool IsEnableDisp {
			get { return b_is_enable_disp; }
		}

		private bool b_is_enable_disp = true;
	}
}
