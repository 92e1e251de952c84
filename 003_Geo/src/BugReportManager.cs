/*
 * Appends timestamped lines to a log file under the persistent data path, echoing each entry to
 * the console as an error first. A shared lock keeps appends from different threads apart, and any
 * write exception is logged as a warning instead of being thrown.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 不具合報告用のログ保存
/// 端末のデータ領域のログファイルに、時刻付きで 1 件ずつ追記する
/// </summary>
public class BugReportManager : Singleton<BugReportManager>
{
	/// <summary>ログファイル名</summary>
	private const string LOG_FILE_NAME = "bug_report.log";

	private static object sync_object = new object();

	/// <summary>
	/// ログファイルのパス
	/// </summary>
	public static string LogFilePath
	{
		get { return Path.Combine( Application.persistentDataPath, LOG_FILE_NAME ); }
	}

	/// <summary>
	/// ログを追記する( 書き込めない場合はコンソールにだけ出す )
	/// </summary>
	public static void SaveLogFile( string _log )
	{
		string line = DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss" ) + " " + _log + Environment.NewLine;
		Debug.LogError( _log );
		try
		{
			lock( sync_object )
			{
				File.AppendAllText( LogFilePath, line );
			}
		}
		catch( Exception e )
		{
			Debug.LogWarning( "BugReportManager.SaveLogFile: " + e.Message );
		}
	}
}
