/*
 * Adds two black bars above and below the centre of a 1920-wide layout, leaving a band from y=-540
 * to y=540 visible between them. The constructor builds both bars at once and keeps no reference
 * to them, so they stay under the parent for its lifetime. create_black_image supplies each
 * unparented black Image, and the constructor then places it.
 */
using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------------------
/// <summary>
/// 物語1パートの余白処理 
/// </summary>
//--------------------------------------------------------------
public class StoryPartBackMargin {

	//==================================================================================================================//
	#region : Constructor
	//==================================================================================================================//
	//=========================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//=========================================================
	public StoryPartBackMargin( Transform _parent ) {
		// With no parent the bars are not created at all.
		if( null == _parent ) {
			return;
		}

		const float margin_width			= 1920f;
		const float margin_height			= 420f;

		// 上のマージンをつける
		Image up_margin						= this.create_black_image();
		up_margin.transform.SetParent( _parent );
		up_margin.rectTransform.pivot			= new Vector2( 0.5f , 0f );
		up_margin.rectTransform.sizeDelta		= new Vector2( margin_width , margin_height );
		// A bottom-centred pivot at y=540 makes the 420-high bar cover y=540 to y=960.
		up_margin.rectTransform.anchoredPosition	= new Vector2( 0 , 540f );


		// 下のマージンをつける
		Image down_margin					= this.create_black_image();
		down_margin.transform.SetParent( _parent );
		down_margin.rectTransform.pivot		= new Vector2( 0.5f , 1f );
		down_margin.rectTransform.sizeDelta	= new Vector2( margin_width , margin_height );
		// A top-centred pivot at y=-540 makes this bar hang down from y=-540 to y=-960, mirroring
		// the upper one.
		down_margin.rectTransform.anchoredPosition	= new Vector2( 0 , -540f );
	}
	#endregion

	//=========================================================
	/// <summary>
	/// 黒い画像を作る
	/// </summary>
	//=========================================================
	private Image create_black_image() {
		// The object is created without a parent or name; the caller parents and sizes it.
		GameObject node		= new GameObject();
		Image image			= node.AddComponent<Image>();
		image.color			= Color.black;
		return image;
	}
}
