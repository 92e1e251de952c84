/*
 * Drives a garage button that switches between pick-up and deposit. The constructor finds the
 * label, the color filter and two arrow images under the button by child path. Change sets the
 * menu text and a pair of colors for the chosen mode. RotationArrowReq starts a half-turn of the
 * arrow icon, and UpdateRotationArrow must then be called every frame to advance it through
 * req_rotation and current_rot_time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WordsAndText;

/// <summary>
/// 取った装備を戻すか戻さないかをするボタン
/// </summary>
public class GarageChangeButton
{
	/// パス定義
	private const string	PATH_COLOR_FILTER	= "color_filter";
	private const string	PATH_TEXT			= "text";
	private const string	PATH_BG				= "bg";
	private const string	PATH_CHANGE_ICON	= "ChangeIcon";
	/// <summary>
	/// Appended to PATH_CHANGE_ICON together with an index, so index 1 gives "ChangeIcon/image_1".
	/// </summary>
	private const string	PATH_IMAGES			= "/image_";
	private const int		MAX_ARROW			= 2;

	/// 回転にかかる時間
	private const float		ROTATION_TIME		= 0.5f;

	private GameObject		game_object;
	private Text			text;
	private RectTransform	transform_arrow;
	private Image[]			array_image_arrow	= new Image[ MAX_ARROW ];
	private Image			image_back;

	/// カラー
	private readonly Color	color_takeoff_back	= new Color32( 105, 125,  20, 255 );
	private readonly Color	color_deposit_back	= new Color32( 170,  50,  20, 255 );
	private readonly Color	color_takeoff_arrow	= new Color32( 155, 165,  70, 255 );
	private readonly Color	color_deposit_arrow	= new Color32( 215, 110,  85, 255 );

	/// 回転にかかっている時間
	private float			current_rot_time;

	/// 回転リクエスト
	private bool			req_rotation;

	/// コンストラクタ
	public GarageChangeButton( GameObject _gobj_button )
	{
		if( null == _gobj_button ) {
			return;
		}
		game_object			= _gobj_button;

		/// テキスト
		var text_result	= find_child_object( PATH_TEXT );
		text			= text_result.GetComponent<Text>();

		/// アイコンバックグラウンド
		var bg_result	= find_child_object( PATH_COLOR_FILTER );
		image_back		= bg_result.GetComponent<Image>();

		var ci_result	= find_child_object( PATH_CHANGE_ICON );
		transform_arrow	= ci_result.GetComponent<RectTransform>();

		for( int ii = 0; ii < MAX_ARROW; ++ii ) {
			var result		= find_child_object( PATH_CHANGE_ICON + PATH_IMAGES + ii );
			array_image_arrow[ ii ] = result.GetComponent<Image>();
		}

		req_rotation	= false;
	}

	/// ボタンからのパスでオブジェクトを探す
	private GameObject find_child_object( string _path_from_button )
	{
		// Transform.Find takes a slash-separated path relative to the button and gives null when
		// nothing matches; this method then returns null as well.
		var child	= game_object.transform.Find( _path_from_button );
		if( null == child ) {
			return null;
		}
		
		return child.gameObject;
	}

	/// <summary>
	/// 回転アップデート
	/// </summary>
	public void UpdateRotationArrow()
	{
		if( false == req_rotation ) {
			return;
		}
		current_rot_time += Time.deltaTime;

		// Eases the angle from 0 toward -180 degrees over ROTATION_TIME. For example, at 0.25 s
		// the rate is 0.5, QuadInOut gives 0.5, and the angle is -90.
		float return_angle  = Interpolator.Interpolation( 0.0f, -180.0f, current_rot_time, ROTATION_TIME, InterpolationType.EASE );
        if (current_rot_time >= ROTATION_TIME)
        {
			// When the time is up, the angle is set back to 0 and the request is cleared, so later
			// calls return early until RotationArrowReq runs again.
			return_angle		= 0.0f;
			req_rotation		= false;
        }
	    transform_arrow.rotation	= Quaternion.Euler( new Vector3( 0.0f, 0.0f, return_angle ) );
	}

	/// <summary>
	/// ボタンを変更する
	/// </summary>
	public void Change( GarageType _garage_type )
	{
		string		text_str;
		Color		color_a, color_b;
		// Any value other than PickUp or Deposit returns before touching the text or colors, which
		// leaves the button as it was.
		switch( _garage_type ) {
			case GarageType.PickUp :
				text_str	= Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.PickUp );
				color_a		= color_takeoff_arrow;
				color_b		= color_takeoff_back;
				break;
			case GarageType.Deposit :
				text_str	= Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.Deposit );
				color_a		= color_deposit_arrow;
				color_b		= color_deposit_back;
				break;
			default :
				return;
		}

		text.text		= text_str;
		image_back.color= color_b;
		// Both arrow images get the same arrow color, while the filter image gets the back color.
		foreach( var image in array_image_arrow ) {
			image.color		= color_a;
		}
	}

	/// <summary>
	/// 矢印を回転させる
	/// </summary>
	public void RotationArrowReq()
	{
		req_rotation		= true;
		// Resetting the timer means a request made mid-turn starts a new turn from angle 0 on the
		// next update.
		current_rot_time	= 0.0f;
	}
}
