/*
 * Holds the server address, transport choice, reliability flag, application ID and disconnect
 * timeout for one connection. GetDefaultSettings fills in fixed defaults and takes the application
 * ID from ApplicationSettings.
 */
using Geo.Common;

namespace Geo.Client.Comm
{
	/// <summary>
	/// サーバ接続設定.
	/// </summary>
	public class Settings : IConnectionSetting
	{
		#region プロパティ

		/// <summary>
		/// Backing field for UseTcp; it starts false, which keeps UDP.
		/// </summary>
		private bool	useTcp = false;					//メインで使っているUDPからTCPに変更する
		public string	ServerAddress	{get;private set;}
		public bool		UseTcp
		{
			get
			{
				return useTcp;
			}
			set
			{
				useTcp = value;
			}
		}

		public bool	SendReliable = false;

		public string	ApplicationId {get;private set;}
		/// <summary>
		/// Fixed at 90000 ms, that is 90 seconds, for every settings object.
		/// </summary>
		public  int		DisconnectTimeoutMSec{get{ return 90000; }}
		#endregion
		

		//*********************************************
		// コンストラクタ
		//*********************************************
		public Settings(){}

		//----------------------------------------------
		/// <summary>
		/// デフォルト設定を取得する
		/// </summary>
		/// <returns>デフォルト設定.</returns>
		public static Settings GetDefaultSettings()
		{
			var setting = new Settings();

			setting.ServerAddress = "server01.example:30055";
			setting.UseTcp = false;

			setting.SendReliable = false;
			setting.ApplicationId = ApplicationSettings.APPLICATION_ID;

			return setting;
		}

	}
}
