/*
 * Installs the sound and movie files listed in File into a CriAssets folder under the app's
 * persistent data path, downloading each missing one over HTTP from the asset bundle server.
 * InitialInstallCoroutin runs as a coroutine, polling each request once per frame and reporting
 * progress through the given progress bar.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// サウンド、ムービーのファイル管理
/// アセットバンドルと同じサーバーからダウンロードして、端末のデータ領域にインストールする
/// </summary>
public class CriAssetsManager : Singleton<CriAssetsManager>
{
	/// <summary>
	/// 管理するファイル
	/// </summary>
	public enum File
	{
		OpeningMovie = 0,
		/// <summary>
		/// MAX is the file count; FILE_NAMES is sized by it and indexed by File, so a new entry
		/// needs a name at the same position.
		/// </summary>
		MAX,
	}

	/// <summary>インストール先のディレクトリ( データ領域からの相対 )</summary>
	private const string INSTALL_DIR = "CriAssets";

	/// <summary>ダウンロード元のディレクトリ( アセットバンドルのURLからの相対 )</summary>
	private const string DOWNLOAD_DIR = "CriAssets/";

	/// <summary>ファイル名( File の順 )</summary>
	private static readonly string[] FILE_NAMES = new string[( int )File.MAX]
	{
		"opening.usm",
	};

	/// <summary>
	/// インストール先のパス
	/// </summary>
	public string GetFilePath( File _file )
	{
		return Path.Combine( Path.Combine( Application.persistentDataPath, INSTALL_DIR ), FILE_NAMES[( int )_file] );
	}

	/// <summary>
	/// インストール済みか
	/// </summary>
	public bool IsExistFile( File _file )
	{
		return System.IO.File.Exists( GetFilePath( _file ) );
	}

	/// <summary>
	/// 初回インストール( インストールしていないファイルをダウンロードする )
	/// 失敗したファイルはインストールしないので、次回起動時に再度ダウンロードする
	/// </summary>
	public IEnumerator InitialInstallCoroutin( IProgressBar _progress_bar )
	{
		int total = ( int )File.MAX;
		_progress_bar.StartProgress( WordsAndText.MenuTextID.Sound, total );

		for( int i = 0; i < total; i++ )
		{
			File file = ( File )i;
			if( IsExistFile( file ) )
			{
				_progress_bar.UpdateProgress( i + 1, total, 1.0f );
				continue;
			}

			HttpLoadOperation operation = SingletonMonoBehaviour<HttpManager>.Instance.RequestGet(
				AssetBundleSettings.ASSET_BUNDLE_URL + DOWNLOAD_DIR + FILE_NAMES[i], HttpManager.ContentType.Bytes );
			while( !operation.IsDone )
			{
				// While file i downloads, the finished count stays at i with the request's
				// fraction; with one file it reports 0 of 1 plus the fraction until done, then 1
				// of 1.
				_progress_bar.UpdateProgress( i, total, operation.Progress );
				yield return null;
			}

			byte[] bytes = operation.Content as byte[];
			// The file is written only when the request had no error and returned bytes, so after
			// a failure nothing lands at the path and IsExistFile stays false.
			if( null == operation.Error && null != bytes )
			{
				string path = GetFilePath( file );
				Directory.CreateDirectory( Path.GetDirectoryName( path ) );
				System.IO.File.WriteAllBytes( path, bytes );
			}
			else
			{
				Debug.LogWarning( "CriAssetsManager: install failed " + FILE_NAMES[i] );
			}
			// Progress advances for a failed file too, so the bar still reaches the total.
			_progress_bar.UpdateProgress( i + 1, total, 1.0f );
		}
	}
}
