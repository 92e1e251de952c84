/*
 * Loads the OK word master at game start and builds a set of normalized words. The load callback
 * keeps only the rows flagged as allowed for Japanese and passes each word through
 * WordCheckerClient.WordFilter. It drops results that come out empty and publishes the set as
 * OKWordCollection. isReady and IsLoadEndOnGameStart both follow the loader's completion flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Geo.Common.Tools;
using Geo.MasterData;
using Geo.Common;

/// <summary>
/// OKWordMaster管理クラス
/// </summary>
public class OKWordMasterManager : IMasterDataLoader, IReadyCheckable {

	// インポートタイプ
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Type1;

	// パス
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + OKWordData.MASTER_BASE_NAME;

	// 言語
	private const string LanguageJp = "jp";
	private const string LanguageEn = "en";

	// マスターデータのローダー.
	private AsyncMasterDataLoader<OKWordData> master_data_loader = new AsyncMasterDataLoader<OKWordData>();

	// 使用可能ワードデータ
	public HashSet<string> OKWordCollection {
		get;
		// Assigned only by on_loading_callback. It stays null before that, and it is set to null
		// when the loaded array is empty.
		private set;
	}

	// レディ
	public bool isReady { get { return master_data_loader.IsLoadEnd; } }

	public bool IsLoadEndOnStartup { get { return true; } }
	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

	//########################################
	//# プロセス制御
	// 起動時データロードリクエスト
	public void RequestLoadOnStartup()
	{
	}

	// ゲーム開始時データロードリクエスト
	public void RequestLoadOnGameStart()
	{
		master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, on_loading_callback );
	}

	// 起動時データのアタッチ
	public void AttachOnStartup() {
	}

	// ゲーム開始時データのアタッチ
	public void AttachOnGameStart( ) {
	}

	//########################################
	//# プロセス制御
	/// <summary>
	/// 文字マスターロード完了コールバック
	/// </summary>
	/// <param name="_loaded_master_datas"></param>
	/// <returns></returns>
	private bool on_loading_callback( OKWordData[] _loaded_master_datas ) {

		if ( _loaded_master_datas == null ) {
			return false;
		}

		// The language is fixed to Japanese here, so only the AllowWardJp flag decides which rows
		// are kept.
		OKWordCollection = LoadOKWord( _loaded_master_datas, LanguageJp );
		return true;
	}

	/// <summary>
	/// OKワードデータのロード
	/// </summary>
	/// <param name="_datas"></param>
	/// <param name="_language"></param>
	/// <returns></returns>
	private HashSet<string> LoadOKWord( OKWordData[] _datas, string _language ) {

		HashSet<string> _ok_word_collection = new HashSet<string>();
		if ( ( _datas == null ) || ( _datas.Length <= 0 ) ) {
			return null;
		}

		// 危険ワード言語対応
		if ( _language == LanguageJp ) {
			// Any language other than jp or en keeps every row unfiltered.
			_datas = _datas.ToList().Where( e => e.AllowWardJp ).ToArray();
		} else if ( _language == LanguageEn ) {
			_datas = _datas.ToList().Where( e => e.AllowWardEn ).ToArray();
		}

		// OKワード整形
		foreach ( OKWordData _data in _datas ) {
			string _word = _data.Word;
			_word = WordCheckerClient.WordFilter( _word );
			if ( _word == "" ) {
				continue;
			}
			// The comparison happens after filtering, so two source words that normalize to the
			// same text are stored once.
			if ( _ok_word_collection.Contains( _word ) ) {
				continue;
			}

			_ok_word_collection.Add( _word );
		}

		return _ok_word_collection;
	}
}
