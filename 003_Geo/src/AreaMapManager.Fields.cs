/*
 * Holds the constants and shared state of the area map panel: child paths that Awake looks up
 * under the area root, the eight field point slots that CreateArea fills, the current display
 * state, and one lock flag per LockMode value, indexed by the mode's integer value.
 */
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------
/**
 *	@file	AreaMapManager.cs
 *
 *	@brief		エリアマップマネージャ
 *
 *	@date		2013/***/
//------------------------------------------------------------------------------
public partial class AreaMapManager : SingletonDeletableMonoBehaviour<AreaMapManager>, IWindow
{
	//------------------------------------------------------------------------------
	//定数
	//------------------------------------------------------------------------------

	///パス設定
	private const string path_area_root				= "/AreaMap";
	private const string path_back_ground			= "Under";
	private const string path_image_bg				= "Under/Image";
	/// <summary>
	/// Awake appends the slot index to this prefix, which gives Under/FieldPoint_0 through
	/// Under/FieldPoint_7.
	/// </summary>
	private const string path_area_field_point		= "Under/FieldPoint_";
	private const string path_return_root			= "GoBack";
	private const string path_return_button			= "GoBack/AreaBackButton";
	private const string path_button_text			= "GoBack/Text";

	///フィールドポイント最大数
	private const int				field_point_max_num	= 8;

	//------------------------------------------------------------------------------
	//メンバ変数
	//------------------------------------------------------------------------------

	///パス格納変数
	private GameObject			obj_area_root;		//エリアルート
	/// <summary>
	/// Fade controller on the area root; isAnimationEnd and the state machine read whether its fade
	/// has finished.
	/// </summary>
	private CanvasFadeController canvas_fade;
	private Image				image_bg;			//背景画像
	private CommonButton		return_button;		//戻るボタン
	private Text				button_text;		//テキスト

	//フィールドポイント
	private AreaMapFieldPoint[]	a_field_point	= new AreaMapFieldPoint[field_point_max_num];

	//自身のステート
	private State	current_state;

	//許可が与えられているか
	private bool[] a_current_lock	= new bool[5];
}
