using Garnorex.Photon.Packet;
using ExitGames.Client.Photon;

namespace Geo.Client.Comm.StateListener
{
	/// <summary>
	/// イベント用デリゲート
	/// </summary>
	public delegate void EventDelegate( PacketBase _packet );
	
	/// <summary>
	/// レスポンス用デリゲート
	/// </summary>
	public delegate void ResponseDelegate( PacketBase _packet );

	/// <summary>
	/// Both return-handling callbacks give back the next ConnectionState; NoChange keeps the
	/// current one.
	/// </summary>
	public interface GeoLogicStrategy
	{
		/// <summary>
		/// 状態
		/// </summary>
		ConnectionState State { get; }
		
		/// <summary>
		/// 送信ができる状態なのか
		/// </summary>
		bool sendPeerEnabled {get;}
		
		/// <summary>
		/// HPを回していい状態なのか
		/// </summary>
		bool updatePeerEnabled {get;}
		
		/// <summary>
		/// イベント受信時処理
		/// </summary>
		void OnEventReceive( PacketBase _packet );
		
		/// <summary>
		/// レスポンス受信時処理
		/// </summary>
		/// <param name="_returncode">返り値</param>
		ConnectionState OnOperationReturn( short _returncode, PacketBase _packet );
		
		/// <summary>
		/// 内部状態更新
		/// </summary>
		ConnectionState OnPeerStatusCallback( MainPeerListener _parent_listener, StatusCode _return_code );
	}
}
