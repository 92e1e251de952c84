/*
 * Tracks mission clears and, once enough have accumulated, shows a native three-button dialog when
 * the app reports an exit request. The clear count and a permanent-disable flag come from player
 * prefs via a coroutine that polls until the data exists. Changes are written back through
 * PlayerPrefsManager. Positive or negative answers disable the feature permanently. Neutral resets
 * the count and sets a temporary flag that is not saved, so it lasts only for this object's
 * lifetime.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// レビュー誘導マネージャ
/// </summary>
public class ReviewInducingManager : SingletonMonoBehaviour<ReviewInducingManager>
{
	// スレッショルド
	private const int THRESHOLD_CLEAR_COUNT = 5;



	//--------------------
	// パラメータ
	//--------------------

	/// クリア回数
	private int clear_count;

	/// 機能停止フラグ（永続）
	private bool permanent_disable = false;
	/// 機能停止フラグ（一時）
	private bool temporary_disable = false;



	//--------------------
	// その他
	//--------------------
	///　初期にデータ取得済か
	private bool hasPrefsData;

	/// ネイティブダイアログマネージャ
	private NativeDialogManager native_dialog_manager;




	// 実行可能か
	public bool isPossible
	{
		// Either disable flag blocks the dialog.
		get
		{
			if( permanent_disable ) { return false; }
			if( temporary_disable ) { return false; }
			return true;
		}
	}

	//===========================================================
	// methods.
	//===========================================================
	void Awake()
	{
		// Initialization runs in Awake, so the prefs coroutine starts as soon as the object
		// exists.
		initialize();
	}

	// 初期化.
	private void initialize()
	{
		SetParent( "SysManager" );

		// ネイティブダイアログマネージャのインスタンスを取得
		if( native_dialog_manager == null ) {
			// A child GameObject hosts the NativeDialogManager, so its lifetime follows this
			// manager's transform.
			GameObject dialog_object = new GameObject();
			dialog_object.transform.SetParent( this.transform );
			native_dialog_manager = dialog_object.AddComponent<NativeDialogManager>();
		}

		// プレハブからデータ取得
		StartCoroutine( coroutine_for_getting_prefs_data() );
	}
	// プレハブからデータを取得するため、コルーチンで待ち
	private IEnumerator coroutine_for_getting_prefs_data()
	{
		// The loop yields one frame per attempt until prefs both exist and return non-null data.
		ReviewInducingPrefsData _prefs_data = null;
		while( true )
		{
			// 存在したら
			if( Singleton<PlayerPrefsManager>.Instance.IsExistReviewInducingPrefs() )
			{
				// データを取得
				_prefs_data = Singleton<PlayerPrefsManager>.Instance.GetReviewInducingPrefsData();

				// データ取得できていたらBreak
				if( _prefs_data != null ) break;
			}

			// 存在しなければNULL
			yield return null;
		}

		// クリア回数や各機能のフラグを渡す
		hasPrefsData = true;
		// The count and permanent flag are loaded from prefs, while temporary_disable is not
		// restored.
		clear_count = _prefs_data.missionClearCount;
		permanent_disable = _prefs_data.isPermanetDisable;
	}


	// ミッションをクリアしたことを検知する
	public void NotifyMissionClear()
	{
		// Clears reported before prefs finish loading are dropped rather than counted.
		if(!hasPrefsData){
			return;
		}

		// 永続停止中なら処理しない
		if( permanent_disable ) { return; }

		// 閾値を設定
		int threshold = temporary_disable ? THRESHOLD_CLEAR_COUNT - 1 : THRESHOLD_CLEAR_COUNT;

		// 閾値判定
		if( clear_count < threshold )
		{
			// カウントをインクリメント
			clear_count++;
		}

		// プレハブに渡す
		Singleton<PlayerPrefsManager>.Instance.SetReviewInducingPrefsMissionClearCount( clear_count );
		// The count is written back on every call, even when it has reached the cap and did not
		// change.
		Singleton<PlayerPrefsManager>.Instance.RequestWrittingData();
	}

	/// アプリ終了のリクエストがあったことを検知する
	public void RequestDisplayDialog()
	{
		// 実行可能でなければ処理を終了
		if( !isPossible ) { return; }

		// カウント数を判定する
		if( clear_count < THRESHOLD_CLEAR_COUNT ) { return; }

		// ダイアログを表示
		this.display_dialog();
	}

	// ダイアログを表示
	private void display_dialog()
	{
		// ネイティブダイアログマネージャが存在しなければ処理を終了
		if( native_dialog_manager == null ) { return; }

		// 入力するパラメータを作成
		var parameter = new NativeDialogParameter();
		{
			// Dialog texts come from menu text IDs, and the three callbacks map the buttons onto
			// the handlers below.
			parameter.title							= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ReviewDialogTitle );
			parameter.message						= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ReviewDialogMessage );
			parameter.labelPositive					= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ReviewDialogPositive );
			parameter.labelNegative					= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ReviewDialogNegative );
			parameter.labelNeutral					= Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ReviewDialogNeutral );
			parameter.callback_select_positive		= this.on_selected_positive;
			parameter.callback_select_negative		= this.on_selected_negative;
			parameter.callback_select_neutoral		= this.on_selected_neutral;
		}

		// ダイアログの表示を依頼
		native_dialog_manager.DisplayNativeDialog( parameter );
	}
	// ダイアログのポジティブ選択時コールバック
	private void on_selected_positive()
	{
		// Storeに飛ばす
		Application.OpenURL( ApplicationSettings.RATE_APPLICATION_URL );

		//機能を停止する
		permanent_disable = true;

		// プレハブに渡す
		Singleton<PlayerPrefsManager>.Instance.SetReviewInducingPrefsDisableFlag( permanent_disable );
		// The disable flag is saved, so the dialog stays off after restart.
		Singleton<PlayerPrefsManager>.Instance.RequestWrittingData();
	}
	// ダイアログのネガティブ選択時コールバック
	private void on_selected_negative()
	{
		//機能を停止する
		permanent_disable = true;

		// プレハブに渡す
		Singleton<PlayerPrefsManager>.Instance.SetReviewInducingPrefsDisableFlag( permanent_disable );
		// Declining saves the same permanent disable as accepting, without opening the store page.
		Singleton<PlayerPrefsManager>.Instance.RequestWrittingData();
	}
	// ダイアログのニュートラル選択時コールバック
	private void on_selected_neutral()
	{
		// クリア回数をリセット
		clear_count = 0;
		// 一時的に機能を停止
		temporary_disable = true;

		// プレハブに渡す
		Singleton<PlayerPrefsManager>.Instance.SetReviewInducingPrefsMissionClearCount( clear_count );
		// Only the reset count is saved, so after a restart the loaded count starts from zero with
		// temporary_disable false again.
		Singleton<PlayerPrefsManager>.Instance.RequestWrittingData();
	}

}
