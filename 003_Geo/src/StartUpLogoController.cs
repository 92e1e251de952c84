/*
 * Plays the startup splash: three logos and a caution image, each shown for a set time between
 * fades of one full-screen filter, then a scene change. Initialize finds the parts under the
 * StartUpLogo object, hides every image except the first, and prepares a fade-to-black and a
 * fade-from-black animation. Update must be called every frame. It does nothing until its caller
 * reports that startup work is done, then runs one state step per frame, polling the animation's
 * end flag. A tap on the root button sets a skip flag. DeleteObjet clears the sprites and destroys
 * the root.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 起動時ロゴのコントローラー
/// </summary>
public class StartUpLogoController
{
	/// <summary>
	/// Steps advance strictly in declaration order; the skip check in Update jumps straight to END
	/// from any state except NoStart and SYVALIX.
	/// </summary>
	private enum LogoState
	{
		NoStart,

		SYVALIX,
		SYVALIX_FADEOUT,
		GARNOREX_FADEIN,
		GARNOREX,
		GARNOREX_FADE_OUT,
		CRI_FADEIN,
		CRI,
		CRI_FADEOUT,
		CAUTION_FADEIN,
		CAUTION,
		CAUTION_FADEOUT,
		END
	}

	/// <summary>
	/// Display times in seconds. The first logo's time counts from the first frame after startup
	/// work ends; the others count from the end of their own fade-in.
	/// </summary>
	private const float TIME_SHOW_LOGO_SYVALIX = 1.1f;
	private const float TIME_SHOW_LOGO_GARNOREX = 0.9f;
	private const float TIME_SHOW_LOGO_CRI = 0.9f;
	private const float TIME_SHOW_CAUTION_STATEMENT = 3.0f;

	/// <summary>
	/// Scales applied in Initialize to the third logo and to the caution image.
	/// </summary>
	private const float LOGO_SCALE_CRI = 0.5f;
	private const float CAUTION_STATEMENT_SCALE = 2.0f;

	/// <summary>フェード速度</summary>
	private const float fade_time = 0.4f;



	/// <summary>
	/// Reset when each fade-in ends; before the first reset it measures time since the sequence
	/// began.
	/// </summary>
	private float elapsed_show_time = 0.0f;

	private LogoState current_logo_state = LogoState.NoStart;

	private GameObject		root_obj;

	private Image logo_syvalix;
	private Image logo_garnorex;
	private Image logo_cri;
	private Image caution_statement;

	/// <summary>
	/// Once set by the button listener, it is never cleared.
	/// </summary>
	private bool	is_skip = false;

	//フェードアウト関連
	private UIAnimationController ui_animation = null;
	/// <summary>
	/// Both fades take fade_time (0.4 s). fade_out turns the filter from clear to black, covering
	/// the current image, and fade_in turns it back to clear.
	/// </summary>
	private ParamUIAnimation	param_fade_out = new ParamUIAnimation();
	private ParamUIAnimation	param_fade_in = new ParamUIAnimation();
	private GameObject	hide_filter = null;


	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{

		//===========================================================================
		// StartUpLogoを見つける
		root_obj = GameObject.Find("StartUpLogo");

		root_obj.transform.localScale = new Vector3( UIManager.RelativeUIScale, UIManager.RelativeUIScale, 1.0f);
		root_obj.transform.localPosition = Vector3.zero;


		Button skip_btn = root_obj.GetComponent<Button>();
		skip_btn.onClick.AddListener( () =>
		{
			if( current_logo_state != LogoState.NoStart && current_logo_state != LogoState.SYVALIX )
			{
				//最初は不可能によりBNEのみ
				is_skip = true;
			}
		} );



		// Each child lookup is null-checked here, but Update later uses all four images, the
		// filter animation and HideFilter without checks, so the scene must contain them.
		Transform logo_syvalix_btn = root_obj.transform.FindChild("Logo_SYVALIX");
		if( null != logo_syvalix_btn )
		{
			logo_syvalix = logo_syvalix_btn.GetComponent<Image>();
		}


		logo_syvalix_btn	= root_obj.transform.FindChild("Logo_Garnorex");
		if( null != logo_syvalix_btn )
		{
			logo_garnorex = logo_syvalix_btn.GetComponent<Image>();
			// Later images start hidden; the first keeps the state it was authored with.
			logo_garnorex.gameObject.SetActive(false);
		}


		logo_syvalix_btn	= root_obj.transform.FindChild("Logo_CRI");
		if( null != logo_syvalix_btn )
		{
			logo_cri = logo_syvalix_btn.GetComponent<Image>();
			logo_cri.transform.localScale = new Vector3( LOGO_SCALE_CRI, LOGO_SCALE_CRI );
			logo_cri.gameObject.SetActive(false);
		}


		logo_syvalix_btn	= root_obj.transform.FindChild("CautionStatement");
		if( null != logo_syvalix_btn )
		{
			caution_statement = logo_syvalix_btn.GetComponent<Image>();
			caution_statement.transform.localScale = new Vector3( CAUTION_STATEMENT_SCALE, CAUTION_STATEMENT_SCALE );
			caution_statement.gameObject.SetActive(false);
		}


		Transform fadeout_obj = root_obj.transform.FindChild("Logo_Fillter");
		
		if( null != fadeout_obj )
		{
			// The animation controller is added to the filter at run time, so every fade acts on
			// that one overlay.
			ui_animation = fadeout_obj.gameObject.AddComponent<UIAnimationController>();
		}

		param_fade_out.SetAnimationTime( fade_time );
		param_fade_out.SetColorAnimation(Color.clear, Color.black, InterpolationType.CUBIC_INOUT);
		param_fade_in.SetAnimationTime( fade_time );
		param_fade_in.SetColorAnimation(Color.black, Color.clear, InterpolationType.CUBIC_INOUT);

		Transform tmp = root_obj.transform.FindChild("HideFilter");
		hide_filter = tmp.gameObject;
	}


	/// <summary>
	/// 更新
	/// </summary>
	public void Update(bool _is_end_initialize_task )
	{
		// 非同期再生生成完了待ち
		if( !_is_end_initialize_task )
		{
			// Until the caller's startup tasks finish, no time accumulates and the sequence does
			// not start.
			return;
		}

		elapsed_show_time += Time.deltaTime;

		// The first logo's state is entered in this same frame, so its switch case runs at once.
		if( current_logo_state == LogoState.NoStart)
		{
			hide_filter.SetActive(false);
			current_logo_state = LogoState.SYVALIX;
		}


		// The skip check runs before the switch, so the END case can act in the same frame.
		if( is_skip && current_logo_state != LogoState.SYVALIX)
		{
			current_logo_state = LogoState.END;
		}


		switch( current_logo_state )
		{
			// On every frame in this state, a first-shown UTC timestamp is saved only if the
			// stored value is empty.
			case LogoState.SYVALIX:
				//表示時間チェック
				if( Singleton<PlayerPrefsManager>.Instance.GetUtcFirstSyvalixLogo() == string.Empty)
				{
					//初回ログオン
					Singleton<PlayerPrefsManager>.Instance.SaveUtcFirstSyvalixLogo(System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
				}

				// At 60 fps, elapsed time passes 1.1 s about 67 frames in, and the fade to black
				// starts.
				if( elapsed_show_time > TIME_SHOW_LOGO_SYVALIX )
				{
					current_logo_state = LogoState.SYVALIX_FADEOUT;
					ui_animation.RunAnimation( param_fade_out );
				}
				break;

			// Images are swapped only after the filter is fully black, which hides the change; the
			// fade-in follows.
			case LogoState.SYVALIX_FADEOUT:
				if( ui_animation.is_end )
				{
					current_logo_state = LogoState.GARNOREX_FADEIN;
					logo_syvalix.gameObject.SetActive(false);
					logo_garnorex.gameObject.SetActive(true);
					ui_animation.RunAnimation( param_fade_in );
				}
				break;

			case LogoState.GARNOREX_FADEIN:
				if( ui_animation.is_end )
				{
					current_logo_state = LogoState.GARNOREX;
					// Restarting the clock means the 0.9 s display time is measured from when the
					// logo is fully visible.
					elapsed_show_time = 0.0f;
				}
				break;

			case LogoState.GARNOREX:
				if( elapsed_show_time >= TIME_SHOW_LOGO_GARNOREX )
				{
					ui_animation.RunAnimation( param_fade_out );
					current_logo_state = LogoState.GARNOREX_FADE_OUT;
				}
				break;

			case LogoState.GARNOREX_FADE_OUT:
				if( ui_animation.is_end )
				{
					current_logo_state = LogoState.CRI_FADEIN;
					logo_garnorex.gameObject.SetActive(false);
					logo_cri.gameObject.SetActive(true);
					ui_animation.RunAnimation( param_fade_in );
				}
				break;

			case LogoState.CRI_FADEIN:

				if( ui_animation.is_end )
				{
					current_logo_state = LogoState.CRI;
					elapsed_show_time = 0.0f;
				}
				break;

			case LogoState.CRI:
				if( elapsed_show_time >= TIME_SHOW_LOGO_CRI )
				{
					ui_animation.RunAnimation( param_fade_out );
					current_logo_state = LogoState.CRI_FADEOUT;
				}
				break;

			case LogoState.CRI_FADEOUT:
				if( ui_animation.is_end )
				{
					current_logo_state = LogoState.CAUTION_FADEIN;
					logo_cri.gameObject.SetActive(false);
					caution_statement.gameObject.SetActive(true);
					ui_animation.RunAnimation( param_fade_in );
				}
				break;
			
			case LogoState.CAUTION_FADEIN:
				if( ui_animation.is_end )
				{
					current_logo_state = LogoState.CAUTION;
					elapsed_show_time = 0.0f;
				}
				break;

			case LogoState.CAUTION:
				if( elapsed_show_time >= TIME_SHOW_CAUTION_STATEMENT )
				{
					ui_animation.RunAnimation( param_fade_out );
					current_logo_state = LogoState.CAUTION_FADEOUT;
				}
				break;

			// After the last fade-out the filter stays black while END waits.
			case LogoState.CAUTION_FADEOUT:
				if( ui_animation.is_end )
				{
					current_logo_state = LogoState.END;
				}
				break;

			case LogoState.END:
				// END is polled every frame until the scene manager reports idle.
				if( SingletonMonoBehaviour<SceneManager>.Instance.isIdle )
				{
					//----------------------始まりムービーがあるならムービーシーンに
					if (Singleton<CriAssetsManager>.Instance.IsExistFile(CriAssetsManager.File.OpeningMovie) )
					{
						SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.Movie, SceneManager.ChangeType.Immediate);
					}
					else
					{
						SingletonMonoBehaviour<SceneManager>.Instance.ChangeScene(Scenes.WebLogin, SceneManager.ChangeType.Immediate);	
					}
				}
				break;

		}
	}

	/// <summary>
	/// ロゴページを消す
	/// </summary>
	public void DeleteObjet()
	{
		// Every step is null-guarded, so this works even if Initialize found some images missing.
		if( null != logo_syvalix )
		{
			logo_syvalix.sprite = null;
		}

		if( null != logo_garnorex )
		{
			logo_garnorex.sprite = null;
		}

		if( null != logo_cri )
		{
			logo_cri.sprite = null;
		}

		if( null != caution_statement )
		{
			caution_statement.sprite = null;
		}

		if( null != root_obj )
		{
			GameObject.Destroy( root_obj );
		}
	}
}
