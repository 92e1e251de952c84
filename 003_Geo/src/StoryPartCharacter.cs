/*
 * Shows one story character as up to two stacked sprite parts under a node tree built in the
 * constructor: MoveNode, then ShakeNode, then ImagePartsA and ImagePartsB. Emoticons hang directly
 * off MoveNode. Fade and move requests only set flags and a shared duration. ExecuteAnimation then
 * runs one color animation on both parts and one translation on MoveNode, and clears the flags.
 * The spot state picks white or grey as the visible tint, and every color change keeps that tint
 * while only the alpha varies. SetShake passes a preset from a_shake_data to the shake controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//--------------------------------------------------------------
/// <summary>
/// 物語1パートのキャラクター処理 
/// </summary>
//--------------------------------------------------------------
public class StoryPartCharacter {
	// --------------------------------------------------------- //
	// データ格納用変数
	// --------------------------------------------------------- //
	private readonly Color32 color_grey			= new Color32( 120 , 120 , 120 , 255 );
	private readonly Color32 color_white		= new Color32( 255 , 255 , 255 , 255 );

	/// <summary>
	/// 1024 is the sprite height that the scaling factor below turns into 1080.
	/// </summary>
	private const float max_sprite_vert		= 1024f;

	/// <summary>
	/// Equals 1080/1024. Each sprite's pixel size is multiplied by it, so a 1024 px tall sprite is
	/// drawn 1080 units tall.
	/// </summary>
	private const float sprite_scaling_size	= 1.0546875f;

	private Vector2 target_move	= Vector2.zero;

	/// シェイクパターン一覧
	private ShakeData[] a_shake_data		= new ShakeData[]
	{
			new ShakeData( Vector2.zero			,	0f		,	0f		,	0f	,	0f		,	 0	, ShakeData.StartSinCurve.Center ) ,	// StoryPartShakeMode.NonShake
			new ShakeData( Vector2.down			,	0.5f	,	0.5f	,	20f	,	0.15f	,	 2	, ShakeData.StartSinCurve.Bottom ) ,	// StoryPartShakeMode.AttackTo
			new ShakeData( Vector2.down			,	0.5f	,	0.5f	,	20f	,	0.6f	,	 1	, ShakeData.StartSinCurve.Bottom ) ,	// StoryPartShakeMode.DamageTo
			new ShakeData( Vector2.right		,	1.0f	,	0f		,	10f	,	0.15f	,	 2	, ShakeData.StartSinCurve.Center ) ,	// StoryPartShakeMode.Quiver
	};

	private RectTransform move_node;
	/// <summary>
	/// True when this character is in focus. It selects white instead of grey everywhere a visible
	/// tint is chosen.
	/// </summary>
	private bool is_spot;
	private UIAnimationController animation_move_node;
	/// <summary>
	/// Shared duration for the next ExecuteAnimation call, used by the color run and the move run
	/// alike.
	/// </summary>
	private float animation_time;

	private bool do_fade_in;
	private bool do_fade_out;
	private bool do_move;

	/// <summary>
	/// One entry per ImageID below Max, so two entries: PartsA at index 0 and PartsB at index 1.
	/// </summary>
	private StoryPartCharacter.ImageData[] a_image_data			= new StoryPartCharacter.ImageData[ (int)StoryPartCharacter.ImageID.Max ];

	private StoryPartShakeController shake_controller;

	private List<StoryPartEmoticon> list_emoticon = new List<StoryPartEmoticon>();


	//=========================================================
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//=========================================================
	public StoryPartCharacter( GameObject _root ) {
		// 移動用ルート
		GameObject move_node_obj		= new GameObject();
		move_node_obj.name				= "MoveNode";
		this.move_node					= move_node_obj.GetComponentWithAdd<RectTransform>();
		this.animation_move_node		= move_node_obj.AddComponent<UIAnimationController>();
		// 最背面につける
		move_node_obj.transform.SetParent( _root.transform );
		this.move_node.anchoredPosition	= Vector2.zero;
		this.move_node.localScale		= Vector2.one;

		// シェイク用ルート
		GameObject shake_root_obj		= new GameObject();
		shake_root_obj.name				= "ShakeNode";
		shake_root_obj.transform.SetParent( this.move_node.transform );
		RectTransform shake_root_node	= shake_root_obj.GetComponentWithAdd<RectTransform>();
		shake_root_node.anchoredPosition	= Vector2.zero;
		shake_root_node.localScale		= Vector2.one;
		this.shake_controller			= shake_root_obj.AddComponent<StoryPartShakeController>();

		// キャラクターの画像を作る
		for( int i = 0; i < (int)StoryPartCharacter.ImageID.Max; ++i ) {
			// 格納用ノード
			GameObject image_node		= new GameObject();
			image_node.name				= "Image" + ( (ImageID)i ).ToString();
			// ImageData parents the image under the shake node, so both parts shake together.
			this.a_image_data[ i ]		= new ImageData( image_node ,  shake_root_node.transform );

			// 透明にしておく
			this.a_image_data[ i ].imageCharacter.color	= this.color_clear;
		}
	}


	private int index_parts_a {
		get {
			return (int)StoryPartCharacter.ImageID.PartsA;
		}
	}

	private int index_parts_b {
		get {
			return (int)StoryPartCharacter.ImageID.PartsB;
		}
	}

	private UnityEngine.Color32 color_clear {
		get {
			// Keeps the RGB of the current spot tint and zeroes only the alpha, so a fade changes
			// opacity without a color shift. For example, when not in focus it returns
			// (120,120,120,0).
			Color32 color			= this.is_spot ? this.color_white : this.color_grey;
			color.a					= 0;
			return color;
		}
	}



	//=========================================================
	/// <summary>
	/// 終わったかどうか
	/// </summary>
	//=========================================================
	public bool isAnimationEnd {
		get {
			// This local is always true, so the last term reduces to PartsB's is_end. The result
			// is true only when all three controllers report ended.
			bool is_end				= true;
			if( null == this.animation_move_node ||
				null == this.a_image_data[ index_parts_a ] || 
				null == this.a_image_data[ index_parts_b ] ) {
				// Missing parts mean nothing can be animating, so the character counts as
				// finished.
				return true;
			}

			return (
				this.animation_move_node.is_end		&&
				this.a_image_data[ index_parts_a ].animationController.is_end	&&
				this.a_image_data[ index_parts_b ].animationController.is_end == is_end
			);
		}
	}


	#region : 画像関連
	//=========================================================
	/// <summary>
	/// 画像のセット
	/// </summary>
	//=========================================================
	public void SetSprite( Sprite _sp , float _fade_time ) {
		// The single-sprite form hides PartsB so only PartsA shows.
		this.a_image_data[ index_parts_b ].imageCharacter.enabled		= false;

		// スプライトをセット
		this.a_image_data[ index_parts_a ].imageCharacter.sprite		= _sp;

		if( null == _sp ) {
			this.a_image_data[ this.index_parts_a ].rectTransform.sizeDelta		= Vector2.zero;
		}
		else {
			// The part's pivot is at the bottom centre, so extra height grows upward from the move
			// node.
			this.a_image_data[ this.index_parts_a ].rectTransform.sizeDelta		= ( _sp.rect.size * sprite_scaling_size );
		}

		if( _fade_time > 0 ) {
			this.do_fade_in					= true;
			// This assigns the fade time directly, replacing any longer time queued earlier by a
			// move or hide request.
			this.animation_time				= _fade_time;
			this.a_image_data[ index_parts_a ].imageCharacter.color	= this.color_clear;
		}
		else {
			this.a_image_data[ index_parts_a ].imageCharacter.color	= ( this.is_spot ) ? this.color_white : this.color_grey;
		}
	}

	public void SetSprite( Sprite _sp_a , Sprite _sp_b , float _fade_time ) {
		this.a_image_data[ index_parts_b ].imageCharacter.enabled		= true;

		// スプライトをセット
		this.a_image_data[ index_parts_a ].imageCharacter.sprite		= _sp_a;
		this.a_image_data[ index_parts_b ].imageCharacter.sprite		= _sp_b;

		if( null == _sp_a ) {
			this.a_image_data[ this.index_parts_a ].rectTransform.sizeDelta		= Vector2.zero;
		}
		else {
			this.a_image_data[ this.index_parts_a ].rectTransform.sizeDelta		= ( _sp_a.rect.size * sprite_scaling_size );
		}
		if( null == _sp_b ) {
			this.a_image_data[ this.index_parts_b ].rectTransform.sizeDelta		= Vector2.zero;
		}
		else {
			this.a_image_data[ this.index_parts_b ].rectTransform.sizeDelta		= ( _sp_b.rect.size * sprite_scaling_size );
			// PartsB sits 1080 units up, exactly on top of a PartsA drawn from a 1024 px sprite,
			// so the two parts stack without a gap.
			this.a_image_data[ this.index_parts_b ].rectTransform.anchoredPosition			= new Vector2( 0f , 1080f );
		}

		if( _fade_time > 0 ) {
			this.do_fade_in					= true;
			this.animation_time				= _fade_time;
			this.a_image_data[ index_parts_a ].imageCharacter.color	= this.color_clear;
			this.a_image_data[ index_parts_b ].imageCharacter.color	= this.color_clear;
		}
		else {
			this.a_image_data[ index_parts_a ].imageCharacter.color	= ( this.is_spot ) ? this.color_white : this.color_grey;
			this.a_image_data[ index_parts_b ].imageCharacter.color	= ( this.is_spot ) ? this.color_white : this.color_grey;
		}
	}

	//=========================================================
	/// <summary>
	/// 画像の消去
	/// </summary>
	//=========================================================
	public void HideWithFade( float _time ) {
		// A non-positive time hides both parts at once. do_fade_out is still set below, so the
		// next ExecuteAnimation also runs a fade with the queued time.
		if( _time <= 0 ) {
			this.a_image_data[ index_parts_a ].imageCharacter.color	= this.color_clear;
			this.a_image_data[ index_parts_b ].imageCharacter.color	= this.color_clear;
		}

		this.do_fade_out				= true;
		// Keeps the longest duration requested so far, because the fade and the move run over one
		// shared time.
		if( this.animation_time < _time ) {
			this.animation_time			= _time;
		}
	}

	//=========================================================
	/// <summary>
	/// 位置のセット
	/// </summary>
	//=========================================================
	public void SetPosition( Vector2 _pos ) {
		this.move_node.anchoredPosition		= _pos;
	}

	public void SetMoveAnimation( Vector2 _target_pos , float _time ) {
		do_move								= true;
		target_move							= _target_pos;

		if( this.animation_time < _time ) {
			this.animation_time				= _time;
		}
	}


	public void ExecuteAnimation() {
		if( !this.do_fade_in && !this.do_fade_out && !this.do_move ) {
			return;
		}

		ParamUIAnimation param					= new ParamUIAnimation();

		// A fade-in wins when both fades are queued, because the fade-out branch is an else.
		if( do_fade_in ) {
			Color target_color					= ( this.is_spot ) ? this.color_white : this.color_grey;

			// The fade starts from PartsA's current color and is run on both parts, so PartsB ends
			// at the same color whatever it started at.
			param.SetColorAnimation( this.a_image_data[ index_parts_a ].imageCharacter.color , target_color , InterpolationType.Uniform );
		}
		else if( do_fade_out ) {
			Color target_color					= ( this.is_spot ) ? this.color_white : this.color_grey;
			target_color.a						= 0f;
			param.SetColorAnimation( this.a_image_data[ index_parts_a ].imageCharacter.color , target_color , InterpolationType.Uniform );
		}

		param.SetAnimationTime( this.animation_time );

 		a_image_data[ index_parts_a ].animationController.RunAnimation( param );
 		a_image_data[ index_parts_b ].animationController.RunAnimation( param );



		// A separate animation is built for MoveNode, so moving does not disturb the parts' color
		// animation. It is started even when no move is queued.
		param									= new ParamUIAnimation();
		if( do_move ) {
			param.SetTranslateAnimation( this.move_node.anchoredPosition , this.target_move , InterpolationType.Uniform );
		}
		param.SetAnimationTime( this.animation_time );
		this.animation_move_node.RunAnimation( param );


		// Clearing here means each ExecuteAnimation consumes exactly the requests made since the
		// previous call.
		this.animation_time						= 0;
		this.do_fade_in							= false;
		this.do_fade_out						= false;
		this.do_move							= false;
	}


	/// <summary>
	/// Finishes the MoveNode run and both part runs together, which is what isAnimationEnd checks.
	/// </summary>
	public void ForceAnimationEnd() {
		this.animation_move_node.SetToEnd();
		this.a_image_data[ index_parts_a ].animationController.SetToEnd();
		this.a_image_data[ index_parts_b ].animationController.SetToEnd();
	}

									#endregion




	#region : スポットが当たってるかどうか
	//=========================================================
	/// <summary>
	/// スポットが当たってるかどうか
	/// </summary>
	//=========================================================
	public void SetSpotActive( bool _is_spot ) {
		this.is_spot					= _is_spot;

		Color set_color = ( _is_spot ) ? this.color_white : this.color_grey;
		// The current alpha of PartsA is kept, so a hidden character stays hidden and only its
		// tint changes. For example, grey at alpha 255 becomes white at alpha 255.
		set_color.a		= a_image_data[ index_parts_a ].imageCharacter.color.a;

		a_image_data[ index_parts_a ].imageCharacter.color	= set_color;
		a_image_data[ index_parts_b ].imageCharacter.color	= set_color;

		if( _is_spot ) {
			// Moving to the last sibling draws the character in focus above the other children of
			// the same root.
			this.move_node.transform.SetAsLastSibling();
		}
	}
	#endregion : スポットが当たってるかどうか




	//==========================================================================================================================//
	//==========================================================================================================================//
	//==================================================================================================================//
	#region : 画像データのまとめ
	//==================================================================================================================//
	private class ImageData {
		/// <summary>
		/// Bundles a part's transform, image and animation controller so the character can address
		/// each part by its ImageID index.
		/// </summary>
		public RectTransform rectTransform { get; private set; }
		public Image imageCharacter { get; private set; }
		public UIAnimationController animationController { get; private set; }

		//=========================================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//=========================================================
		public ImageData( GameObject _obj , Transform _parent ) {
			this.rectTransform			= _obj.GetComponentWithAdd<RectTransform>();
			this.imageCharacter			= _obj.AddComponent<Image>();
			this.animationController	= _obj.AddComponent<UIAnimationController>();

			_obj.transform.SetParent( _parent );
			// The bottom-centre pivot makes each part stand on its anchored position.
			this.rectTransform.pivot	= new Vector2( 0.5f , 0f );
			this.rectTransform.anchoredPosition	= Vector2.zero;
			this.rectTransform.localScale		= Vector2.one;

		}
	}
	#endregion

	//=========================================================
	/// <summary>
	/// 表情を付ける
	/// </summary>
	//=========================================================
	public void SetEmoticon( GameObject _emoticon_obj , Vector2 _anchord_pos ) {
		// Emoticons are children of MoveNode, not of the shake node, so they follow moves but are
		// not inside the shaken subtree.
		_emoticon_obj.transform.SetParent( this.move_node.transform );
		// The local scale is reset after reparenting so the emoticon is not shrunk or enlarged by
		// the new parent.
		_emoticon_obj.transform.localScale	= Vector3.one;
		RectTransform emoticon_transform = _emoticon_obj.GetComponentWithAdd<RectTransform>();
		emoticon_transform.anchoredPosition = _anchord_pos;

		StoryPartEmoticon emoticon = _emoticon_obj.GetComponentWithAdd<StoryPartEmoticon>();
		this.list_emoticon.Add( emoticon );
	}

	//=========================================================
	/// <summary>
	/// 画像を削除する
	/// </summary>
	//=========================================================
	public void RemoveEmoticon() {
		// Each emoticon only starts its fade-out here; the list is then cleared, so later calls do
		// not touch these emoticons again.
		foreach( var emoticon in list_emoticon ) {
			emoticon.StartFadeOut();
		}
		this.list_emoticon.Clear();
	}

	//=========================================================
	/// <summary>
	/// シェイク
	/// </summary>
	//=========================================================
	public void SetShake( StoryPartShakeMode _shake_mode ) {
		int mode = (int)_shake_mode;
		// Only modes 1 to 3 reach the controller. NonShake (0) and out-of-range values return
		// without changing any running shake.
		if( mode <= 0 || mode >= 4 ) {
			return;
		}
		this.shake_controller.SetData( a_shake_data[ mode ] );
	}



	//==================================================================================================================//
	/// 画像ID定義
	//==================================================================================================================//
	private enum ImageID {
		PartsA = 0,
		PartsB = 1,
		/// <summary>
		/// Used as the part count for the image array and the constructor loop.
		/// </summary>
		Max,
	}
}
