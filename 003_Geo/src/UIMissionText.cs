using System;
using UnityEngine;


using UnityEngine.UI;

#if false // stands also in MissionTypes.cs, which adds Max; that copy is built
/// <summary>
/// ミッションタイプ
/// </summary>
public enum MissionTextType
{
	/// <summary>
	/// ミッション開始
	/// </summary>
	Start = 0,
	/// <summary>
	/// ミッション成功
	/// </summary>
	Success,
	/// <summary>
	/// ミッション失敗
	/// </summary>
	Failure,
	/// <summary>
	/// オーダークリア
	/// </summary>
	OrderClear,
	/// <summary>
	/// オーダー失敗
	/// </summary>
	OrderFailure,
}
#endif

public class UIMissionText : SingletonMonoBehaviour<UIMissionText>
{
	/// <summary>
	/// 黒背景のフェードアウト時間
	/// </summary>
	private const float max_fade_time = 2.0f;
	private const float max_fade_time_back = 1.0f;

	/// <summary>
	/// アニメーション開始から完了までの時間
	/// </summary>
	private const float animation_time = 1.0f;

	/// <summary>
	/// ミッション失敗フェードアウト待ち時間
	/// </summary>
	private const float fade_out_wait_time_mission_failure = 5.0f;
	
	/// <summary>
	/// ミッション開始テキスト
	/// </summary>
	private const string mission_start_text = "Mission Start";
	/// <summary>
	/// ミッションクリアテキスト
	/// </summary>
	private const string mission_clear_text = "Mission Clear";
	/// <summary>
	/// ミッション失敗テキスト
	/// </summary>
	private const string mission_failure_text = "Mission Failure";
	/// <summary>
	/// オーダークリアテキスト
	/// </summary>
	private const string order_clear_text = "Order Clear";
	/// <summary>
	/// オーダー失敗テキスト
	/// </summary>
	private const string order_failure_text = "Order Failure";

	/// <summary>
	/// 真っ黒背景フェードアウト用の時間
	/// </summary>
	private float current_fade_time;

	/// <summary>
	/// 背景用のゲームオブジェクト
	/// </summary>
	private GameObject game_object_back;
	/// <summary>
	/// 背景のImageコンポーネント
	/// </summary>
	private Image image_back;
	/// <summary>
	/// 背景のカラー
	/// </summary>
	private Color back_color;
	/// <summary>
	/// 背景フェードイン用の時間
	/// </summary>
	private float current_fade_time_back;
	/// <summary>
	/// 背景のフェードインか
	/// </summary>
	private bool is_fade_in_back;

	/// <summary>
	/// フェードアウト待ち時間
	/// </summary>
	private float current_fade_out_wait_time;
	
	/// <summary>
	/// 演出中のテキスト
	/// </summary>
	private Text text;
	/// <summary>
	/// 演出中のテキストのアウトライン
	/// </summary>
	private Outline outline;
	/// <summary>
	/// 演出中のゲームオブジェクト
	/// </summary>
	private GameObject game_object_text;
	/// <summary>
	/// 演出中のアニメーションコントローラーコンポーネント
	/// </summary>
	private UIAnimationController animation_controller;
	/// <summary>
	/// 演出中のテキストの色
	/// </summary>
	private Color text_color;
	/// <summary>
	/// 演出中のテキストのアウトラインの色
	/// </summary>
	private Color outline_color;

	/// <summary>
	/// Gameobject背景パス
	/// </summary>
	private string path_game_object_back = "BattleUI/MissionText/BackImage";
	/// <summary>
	/// データ
	/// </summary>
	private MissionTextParameter[] array_mission_text_parameter = new MissionTextParameter[Enum.GetValues(typeof(MissionTextType)).Length];
	/// <summary>
	/// Gameobjectパス
	/// </summary>
	private string path_game_object_text = "BattleUI/MissionText/Text";
	/// <summary>
	/// 現在のミッションのタイプ
	/// </summary>
	private MissionTextType current_mission_text_type;

	/// <summary>
	/// アニメーションが終了しているか
	/// </summary>
	public bool isFinishedAnimation { get; private set; }

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		SetParent( "UIBtlManager" );
		
		this.game_object_text			= UIManager.FindChildObject( path_game_object_text );
		this.game_object_back			= UIManager.FindChildObject( path_game_object_back );

		this.InitAnimationMission();
	}

	void Start()
	{
		SingletonMonoBehaviour<UIManager>.Instance.UpdateRootUIScale();

		create_mission_text_parameter();
		// メッセージのアニメーションコントロール取得
		{
			this.animation_controller = game_object_text.GetComponentWithAdd<UIAnimationController>();
		}

		// メッセージのテキスト取得
		{
			this.text = this.game_object_text.GetComponent<Text>();
			this.outline = this.game_object_text.GetComponent<Outline>();
		}

		// 背景のImage取得
		{
			this.image_back = game_object_back.GetComponent<Image>();
		}
	}

	private void create_mission_text_parameter()
	{
		MissionTextParameter p = null;
		ParamUIAnimation param = new ParamUIAnimation();
		param.SetAnimationTime( animation_time );
		Vector2 center_pos	= UIManager.AnchorPosition( AnchorHoriz.Center , AnchorVert.Center );
		Vector2 end_pos		= center_pos;
		// Banners slide in from x = 1300, off screen to the right, to the center and slow down as
		// they arrive.
		end_pos.x = 1300.0f;	// 画面外の位置
		param.SetTranslateAnimation( end_pos, center_pos, InterpolationType.Decelerate );

		// ミッションスタート
		p = new MissionTextParameter( mission_start_text, param, Color.white, Color.black );
		this.set_parameter( MissionTextType.Start, p );

		// Each type gets its own clone, so the entries do not share one parameter object.
		param = (ParamUIAnimation)param.Clone();
		// ミッションクリア
		p = new MissionTextParameter( mission_clear_text, param, Color.white, Color.black );
		this.set_parameter( MissionTextType.Success, p );

		param = (ParamUIAnimation)param.Clone();
		// ミッション失敗
		p = new MissionTextParameter( mission_failure_text, param, Color.white, Color.black );
		this.set_parameter( MissionTextType.Failure, p );

		param = (ParamUIAnimation)param.Clone();
		// オーダークリア
		p = new MissionTextParameter( order_clear_text, param, Color.white, Color.black );
		this.set_parameter( MissionTextType.OrderClear, p );

		param = (ParamUIAnimation)param.Clone();
		// オーダー失敗
		p = new MissionTextParameter( order_failure_text, param, Color.white, Color.black );
		this.set_parameter( MissionTextType.OrderFailure, p );
	}
	void Update()
	{
		// クリアしていなければ黒くフェードアウト
		if ( isFinishedAnimation == false && animation_controller.is_end == true )
		{
			// 待ち時間過ぎてたらフェードアウトする
			if ( this.check_wait_fade_out() == false )
			{
				return;
			}

			current_fade_time += Time.deltaTime;
			// At the end of the 2 s fade both objects are deactivated and isFinishedAnimation
			// stops further fading; the rest of this frame still sets alpha 0.
			if(current_fade_time > max_fade_time)
			{
				current_fade_time = max_fade_time;
				this.InitAnimationMission();
			}
			float a = Interpolator.Interpolation( 1.0f, 0.0f, current_fade_time, max_fade_time, InterpolationType.Accelerate );
			text_color.a = a;
			text.color = text_color;	// 描画カラー変更
			// アウトラインの最低値エラーるので
			outline_color.a = Mathf.Clamp( a, 0.251f, 1.0f );
			outline.effectColor = outline_color;	// 描画カラー変更

			// 背景をフェードアウト
			back_color = image_back.color;
			back_color.a = a;

			image_back.color = back_color;	// 描画カラー変更

			// A fade-out in progress cancels any background fade-in that is still running.
			if(is_fade_in_back)
			{
				is_fade_in_back = false;
			}
		}

		if(is_fade_in_back)
		{
			// The value is read before the time advances, so each frame shows the previous frame's
			// progress; the first frame shows 0.
			float value		= Interpolator.Interpolation(0.0f, 1.0f, current_fade_time_back, max_fade_time_back, InterpolationType.Accelerate);
			current_fade_time_back += Time.deltaTime;
			if(current_fade_time_back > max_fade_time_back)
			{
				current_fade_time_back = max_fade_time_back;
			}
			back_color = image_back.color;
			back_color.a = value;
			image_back.color = back_color;	// 描画カラー変更
		}
	}

	public void InitAnimationMission()
	{
		// アニメーションをしていないのでアクティブにしない
		game_object_text.SetActive( false );
		game_object_back.SetActive( false );
		isFinishedAnimation = true;
	}

	public void RunAnimation( MissionTextType _type )
	{
		// ミッションテキスト演出 情報補完
		MissionTextParameter p = get_parameter( _type );
		// An out-of-range type gives null and is ignored.
		if ( p == null )
		{
			return;
		}

		// アニメーションするのでアクティブ にする
		game_object_text.SetActive( true );

		// アニメーション実行
		animation_controller.RunAnimation( p.animationParam );
		// Resetting the fade here lets a new banner replace one that is still fading.
		current_fade_time = 0.0f;

		// テキスト設定
		this.text.text = p.missionText;

		// 色設定
		text_color = p.textColor;
		text.color = text_color;	// 描画カラー変更
		outline_color = p.outlineColor;
		outline.effectColor = outline_color;	// 描画カラー変更

		// ここからはミッションテキストの演出開始
		current_mission_text_type = _type;
		isFinishedAnimation = false;

		this.back_init();
	}

	private void back_init()
	{
		// アニメーションするのでアクティブにする
		game_object_back.SetActive( true );
		
		// 背景フェードに使う時間初期化
		current_fade_time_back = 0.0f;

		// 背景フェードの色初期化
		back_color = image_back.color;
		// The background starts fully transparent and fades in over 1 s.
		back_color.a = 0.0f;

		// 色変更
		image_back.color = back_color;	// 描画カラー変更

		// フェードアウトの待ち時間初期化
		current_fade_out_wait_time = 0.0f;

		this.is_fade_in_back = true;
	}

	/// <summary>
	/// 配列にセットする
	/// </summary>
	private void set_parameter( MissionTextType _type, MissionTextParameter _parameter )
	{
		int index	= (int)_type;
		if ( index < 0 || index >= array_mission_text_parameter.Length )
		{
			// インデックスの指定が間違っていた。
			return ;
		}

		array_mission_text_parameter[index] = _parameter;
	}

	/// <summary>
	/// 配列から取得する
	/// </summary>
	private MissionTextParameter get_parameter( MissionTextType _type )
	{
		int index = (int)_type;
		if ( index < 0 || index >= array_mission_text_parameter.Length )
		{
			// インデックスの指定が間違っていた。
			return null;
		}

		return array_mission_text_parameter[index];
	}

	/// <summary>
	/// フェードアウトを始める前の待ち時間が過ぎているかチェック
	/// </summary>
	/// <returns></returns>
	private bool check_wait_fade_out()
	{
		float max_fade_out_wait_time;

		switch ( current_mission_text_type )
		{
			case MissionTextType.Failure:
			case MissionTextType.OrderFailure:
				max_fade_out_wait_time = fade_out_wait_time_mission_failure;
				break;
			default:
				max_fade_out_wait_time = 0.0f;
				break;
		}

		// This counts only while the slide-in is finished; it is reset for each banner in
		// back_init.
		current_fade_out_wait_time += Time.deltaTime;	// 経過時間を加算
		if ( current_fade_out_wait_time < max_fade_out_wait_time )
		{
			return false;
		}

		return true;
	}
	
	class MissionTextParameter
	{
		public MissionTextParameter( string _mission_text, ParamUIAnimation _animation_param, Color _text_color, Color _outline_color )
		{
			this.missionText = _mission_text;
			this.animationParam = _animation_param;
			this.textColor = _text_color;
			this.outlineColor = _outline_color;
		}

		public string missionText { get; private set; } // 表示するテキスト
		public ParamUIAnimation animationParam { get; private set; } // テキストの移動で使用するアニメーション情報
		public Color textColor { get; private set; }
		public Color outlineColor { get; private set; }
	}
}
