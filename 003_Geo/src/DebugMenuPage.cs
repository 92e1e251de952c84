/*
 * Snapshots a list of DebugMenuItem rows and draws them as one page of the debug menu, one row per
 * item, with a title label on the left and the item's buttons to the right.
 */
using UnityEngine;
using System.Collections;

public class DebugMenuPage
{
	#region Constructor Destructor
	public DebugMenuPage(ref ArrayList _a_items)
	{	
		// Uses its own scale, twice the relative UI scale, independent of DebugMenu's ui_scale.
		ui_scale = (float)( UIManager.RelativeUIScale ) * 2;

		//new ArrayList で既存の ArrayList と同じ値を持つ、ArrayList を作成できる。
		a_items = new ArrayList( DEFAULT_PAGE_NUM );
		// Copies the references, so the caller can clear its list without emptying this page; the
		// ref parameter is only read.
		a_items.AddRange( _a_items );

	}
	#endregion

	#region Variable
	//***************************
	//表示関連
	//***************************
	
	//指定アイテム数
	private const int DEFAULT_PAGE_NUM = 8;
	
	
	// 左ツメ後の表示座標
	private const int DBGITEM_BTN_H = 40;
	private const int DBGITEM_INTERVAL_H = 16;	//縦幅の各ボタンの間隔
	
	//横幅は基本的にはずっとこのサイズ
	private const int DBGITEM_BTN_W = 140;
	private const int DBGITEM_INTERVAL_W = 16;	//横幅の各ボタンの間隔
	private const int DBGITEM_TITLE_W = 140;
	private const int DBGITEM_LABEL_X = 32;

	private float ui_scale = 1f;

	#endregion
	
	#region Method
	
	//ui_button_height = ボタン高さ
	private int ui_button_height 				{ get { return (int)( DBGITEM_BTN_H * ui_scale ); } }
	/// <summary>
	/// Only the button height is scaled and the 16-pixel gap is not, so at scale 2 the rows are 80
	/// + 16 = 96 apart.
	/// </summary>
	private int ui_button_h_interval 			{ get { return ui_button_height + DBGITEM_INTERVAL_H; } }
	//ui_buton_width = ボタン幅
	private int ui_button_width					{ get { return (int)( DBGITEM_BTN_W * ui_scale ); } }
	/// <summary>
	/// At scale 2, buttons are 280 wide with a step of 296, and the title width is 280, so buttons
	/// begin at x = 32 + 280 = 312.
	/// </summary>
	private int ui_button_w_interval	 		{ get { return ui_button_width + DBGITEM_INTERVAL_W; } }
	//ui_title_width = タイトルボタン幅
	private int item_title_width 				{ get { return (int)( DBGITEM_TITLE_W * ui_scale ); } }
	//ui_start_width = ボタンのスタート位置（横軸）
	private int item_buttons_begin_x			{ get { return DBGITEM_LABEL_X + item_title_width; } }
	//***************************
	//内容
	//***************************
	//保有アイテム
	private ArrayList a_items;
	
	//ページの描画
	public void DrawPage( int _pos_y, int _font_size, UnityEngine.Font _font )
	{
		if(a_items.Count > 0)
		{
			// ラベルスタイル
			GUIStyle Label = new GUIStyle( GUI.skin.label );
			Label.fontSize = _font_size;
			Label.alignment = TextAnchor.MiddleLeft;
			
			// ボタンスタイル
			GUIStyle Button = new GUIStyle( GUI.skin.button );

			Button.fontSize = _font_size;
			Button.font = _font;

			Button.contentOffset = new Vector2 (0, 0);

			int local_button_width = ui_button_width;
			float local_button_height = ui_button_height;

			for( int i = 0; i < a_items.Count; i++)
			{
				// タイトル
				DebugMenuItem item = (DebugMenuItem)a_items[ i ];
				
				// The label is 16 pixels taller than the button and starts 8 above it, so the
				// title is centred vertically on the button row.
				GUI.Label(new Rect( DBGITEM_LABEL_X, _pos_y - 8, item_title_width, local_button_height + 16), item.Title, Label);
				
				//ボタン配置
				item.DrawButtons( _pos_y, item_buttons_begin_x, local_button_width, ui_button_height, ui_button_w_interval, Button);
				
				//高さの更新
				_pos_y += ui_button_h_interval;
			}
		}
	}
	#endregion
}
