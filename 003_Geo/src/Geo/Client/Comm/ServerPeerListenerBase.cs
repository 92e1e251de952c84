/*
 * Connects to the server through a Photon peer and hands incoming traffic to subclasses on the
 * caller's schedule. UpdateService calls peer.Service under a lock. Photon raises this listener's
 * OnEvent and OnOperationResponse from inside Service, and there each message is turned into a
 * typed packet and queued. Update takes the same lock and drains the queues into the abstract
 * OnOperationResponse and OnEvent overloads, responses first. Subclasses gate servicing and
 * sending through updatePeerEnabled and sendPeerEnabled, and every operation is sent with the
 * reliable flag over UDP.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

using ExitGames.Client.Photon;

using Garnorex.Photon.Packet;

using Geo.Common;
using Geo.Common.PacketCode;
using Geo.Common.Packet;

namespace Geo.Client.Comm
{
	/// <summary>
	/// サーバメッセージリスナ基底クラス.
	/// </summary>
	public abstract class ServerPeerListenerBase : IPhotonPeerListener
	{
		/// <summary>
		/// Keeps the server return code together with its packet, so the queued response can later
		/// be handed on with both.
		/// </summary>
		private class ResponsePacket
		{
			public ResponsePacket(short _return_code, PacketBase _packet)
			{
				ReturnCode = _return_code;
				Packet = _packet;
			}

			public short ReturnCode { get; private set; }
			public PacketBase Packet { get; private set; }
		}

		// サーバのイベントを受けるPhotonPeer
		private PhotonPeer	peer	= null;

		// イベントパケット受け渡しキュー
		private Queue<PacketBase>	event_packet_queue	= new Queue<PacketBase>();
		// レスポンスパケット受け渡しキュー
		private Queue<ResponsePacket>	response_packet_queue	= new Queue<ResponsePacket>();

		// キュー入力用ロックオブジェクト
		private object	packet_queue_lock_obj	= new object();

		/// <summary>
		/// Controls both the transport choice below and the reliable flag used for every send.
		/// </summary>
		public static readonly bool UseReliableUDP = true;
		
		/// <summary>
		/// With UseReliableUDP true this resolves to Udp.
		/// </summary>
		public static readonly ConnectionProtocol Protocol = UseReliableUDP? ConnectionProtocol.Udp : ConnectionProtocol.Tcp;

		// 継承先abstract
		/// <summary>
		/// PhotonPeerServiceを定期的に呼ぶかどうか判断するクラスです.
		/// StateManagerでState毎にパフォーマンスを向上させるために実装しました.
		/// </summary>
		protected abstract bool updatePeerEnabled { get; }
		
		/// <summary>
		/// Photonに送信す制御に渡す機能です.
		/// StateManagerでState毎にパフォーマンスを向上させるために実装しました.
		/// </summary>
		protected abstract bool sendPeerEnabled { get; } 
		// ***************************************
		// オペレーション
		// ***************************************
		protected abstract void OnOperationResponse(short returnCode, PacketBase packet);

		//**********************************
		// サーバからのイベント通知
		//**********************************
		/// <summary>
		/// サーバからイベント通知を受け取った時の処理
		/// </summary>
		/// <param name="packet">パケット.</param>
		protected abstract void OnEvent(PacketBase packet);
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected ServerPeerListenerBase()
		{
		}

		/// <summary>
		/// サーバに接続します.
		/// </summary>
		/// <param name="address">Address.</param>
		/// <param name="applicationId">Application identifier.</param>
		protected bool Connect(string address, string applicationId, int disconnectTimeoutMSec)
		{
			// A new peer is built on each call with this object as its listener, so status, event
			// and response callbacks arrive in this class.
			peer = new PhotonPeer(this, Protocol);
			peer.DisconnectTimeout = disconnectTimeoutMSec;
			// True only means the attempt began; the outcome is reported later through
			// OnStatusChanged while Service runs.
			return peer.Connect(address, applicationId);
		}

		//---------------------------------------------------------
		/// <summary>
		/// サーバと接続解除します.
		/// </summary>
		public void Disconnect()
		{
			if(peer != null)
			{
				peer.Disconnect();
				// Clearing the field turns later sends and UpdateService calls into no-ops until
				// Connect is called again.
				peer = null;
			}
		}

		/// <summary>
		/// オペレーション実行要求
		/// </summary>
		/// <param name="packet">パケット.</param>
		public bool SendOperation(PacketBase packet, byte channelId = 0)
		{
			// Returns false without sending when there is no peer or the subclass disables
			// sending. Otherwise it returns the result of OpCustom, which reports whether the
			// operation was queued, not whether the server answered.
			if(peer != null && sendPeerEnabled)
			{
				Dictionary<byte,object>	parameter	= packet.GetPacket();
				bool reliable = UseReliableUDP;

				bool result = peer.OpCustom(packet.Code, parameter, reliable, channelId);

				return result;
			}
			
			return false;
		}

		//---------------------------------------------------------
		public bool SendOperationEncrypt(PacketBase packet, byte channelId, bool encrypt)
		{
			if(peer != null && sendPeerEnabled)
			{
				Dictionary<byte,object>	parameter	= packet.GetPacket();
				bool reliable = UseReliableUDP;

				// Same as SendOperation, except that the encrypt flag is passed through to the
				// peer.
				bool result = peer.OpCustom(packet.Code, parameter, reliable, channelId, encrypt);

				return result;
			}
			
			return false;
		}

		//---------------------------------------------------------
		/// <summary>
		/// サーバイベント通知確認
		/// </summary>
		public void Update()
		{
			// The lock keeps Service from adding packets while the queues are drained. Within one
			// call, all responses are handled before any event.
			lock(packet_queue_lock_obj)
			{
				// レスポンスパケット解析
				while(response_packet_queue.Count > 0)
				{
					ResponsePacket res = response_packet_queue.Dequeue();
					OnOperationResponse( res.ReturnCode, res.Packet );
				}
			
				// イベントパケット解析
				while(event_packet_queue.Count > 0)
				{
					OnEvent( event_packet_queue.Dequeue() );
				}
			}
		}

		/// <summary>
		/// コネクション実行
		/// </summary>
		public void UpdateService()
		{
			lock(packet_queue_lock_obj)
			{
				// Service sends queued operations and dispatches received messages, which
				// re-enters this class through the callbacks that fill the queues.
				if(peer != null && updatePeerEnabled) peer.Service();
			}
		}
		
		/// <summary>
		/// DebugReturn
		/// </summary>
		public void DebugReturn(DebugLevel level, string message) {}

		/// <summary>
		/// イベント通知受け　送信
		/// </summary>
		/// <param name="eventData">Event data.</param>
		private void enqueue_event(byte code, Dictionary<byte,object> parameters)
		{
			// パケットが束ねられていたら分解(パケットコレクション)
			if(code == (byte)(EventCode.PacketCollection))
			{
				// パケット分解用の情報を渡す
				PacketCollection collection = new PacketCollection(parameters);

				// パケット分解
				PacketCollection.EventData[] datas = collection.GetEventDataArray();

				// A bundle is split into its events and each one goes back through this method, so
				// nested bundles are unpacked too and their order is kept. A bundle that yields no
				// array adds nothing.
				if(datas == null)
				{
					return;
				}

				foreach(PacketCollection.EventData data in datas)
				{
					enqueue_event(data.Code, data.Parameters);
				}

				return;
			}

			EventCode packet_code = (EventCode)code;

			// The typed factory is tried first. If it has no packet for the code, the generic
			// factory is used and the packet is filled with SetValue; a code that neither factory
			// knows is dropped.
			PacketBase packet = ReceivePacketFactory.CreateEvent(packet_code, parameters);

			// 動的にパケットを作るif文とelse以下はどちらも役割が同じで以前の名残
			if(packet == null)
			{
				packet = PacketFactory.CreateEventPacket(packet_code);
				if(packet == null)
				{
					return;
				}
				packet.SetValue( parameters );
			}

			// Only packets that report themselves valid reach OnEvent; invalid ones are not
			// queued.
			if(packet.IsValid)
			{
				event_packet_queue.Enqueue(packet);
			}
			else
			{
				StringBuilder builder = new StringBuilder();
				builder.Append("Error Set _packet. ");
				builder.Append(packet.GetErrorMessage());
				builder.Append(string.Format("::PacketCode = {0}\n" , code));
				append_log_packet_params(builder, parameters);
			}
		}

		/// <summary>
		/// イベント通知受け
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnEvent(EventData eventData)
		{
			// Photon calls this during Service; the parameters are cast to the dictionary type
			// that the packet factories take.
			enqueue_event(eventData.Code, (Dictionary<byte,object>)eventData.Parameters);
		}
		
		//---------------------------------------------------------
		/// <summary>
		/// OnOperationResponse
		/// </summary>
		/// <param name="operationResponse">Operation response.</param>
		public void OnOperationResponse(OperationResponse operationResponse)
		{
			// The operation code is read directly as a response code, so responses share numeric
			// values with their requests.
			ResponseCode res_code = (ResponseCode)operationResponse.OperationCode;
			Dictionary<byte,object> parameters = operationResponse.Parameters;

			PacketBase packet = ReceivePacketFactory.CreateResponse(res_code, parameters);

			// 動的にパケットを作るif文とelse以下はどちらも役割が同じで以前の名残
			if(packet == null)
			{
				packet = PacketFactory.CreateResponsePacket(res_code);
				if(packet == null)
				{
					string error_message = "Error create operation response _packet. responseCode = " + res_code +
									" returnCode = " + operationResponse.ReturnCode;
					return;
				}
				packet.SetValue( parameters );
			}

			// The same validity rule applies as for events, and the return code travels along in
			// ResponsePacket.
			if(packet.IsValid)
			{
				response_packet_queue.Enqueue(new ResponsePacket(operationResponse.ReturnCode, packet));
			}
			else
			{
				StringBuilder builder = new StringBuilder();
				builder.Append("Error Set _packet. ");
				builder.Append(packet.GetErrorMessage());
				builder.Append(string.Format("::PacketCode = {0}\n" , (ResponseCode)operationResponse.OperationCode));
				append_log_packet_params(builder, parameters);
			}
		}
		
		/// <summary>
		/// OnStatusChanged
		/// </summary>
		/// <param name="statusCode">Status code.</param>
		public virtual void OnStatusChanged(ExitGames.Client.Photon.StatusCode statusCode)
		{
		}

		/// <summary>
		/// パケットパラメータのログ出力
		/// </summary>
		/// <param name="_builder">Builder.</param>
		/// <param name="_params">Parameters.</param>
		private void append_log_packet_params(StringBuilder _builder ,Dictionary<byte,object> _params )
		{
			// Writes each parameter as its code followed by "=", then the value on the next line.
			// Float arrays get two decimals per element with a trailing comma; for example, {1.5f,
			// 2f} gives "float[1.50,2.00,]".
			Dictionary<byte,object>.Enumerator it = _params.GetEnumerator();

			while(it.MoveNext())
			{
				byte param_code = it.Current.Key;
				object value = it.Current.Value;

				//param
				_builder.AppendFormat("{0}=", param_code.ToString());
				_builder.Append("\n");

				if(value is float[])
				{
					//数長すぎるので、想定できるarrayのみresponse
					float[] arr = value as float[];
					_builder.Append("float[");
					for(int i=0; i<arr.Length; ++i)
					{
						_builder.AppendFormat("{0:0.00}," , arr[i]);	
					}
					_builder.Append("]");
					_builder.Append("\n");
				}
				else
				{
					//値
					_builder.Append(value);
					_builder.Append("\n");
				}
			}
		}

		/// <summary>
		/// Calls to this method are compiled away unless LOG_RECEIVE_EVENT is defined; the same
		/// holds for log_send_operation with LOG_SEND_OPERATION.
		/// </summary>
		[System.Diagnostics.Conditional("LOG_RECEIVE_EVENT")]
		private void log_receive_event(EventCode _event_code, Dictionary<byte,object> _parameter)
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendFormat("received event {0}:" , _event_code);
			append_log_packet_params(builder, _parameter);
		}

		/// <summary>
		/// OperationCodeのログ出力
		/// </summary>
		/// <param name="_operation_code">Operation code.</param>
		/// <param name="_parameter">Parameter.</param>
		[System.Diagnostics.Conditional("LOG_SEND_OPERATION")]
		private void log_send_operation(RequestCode _operation_code, Dictionary<byte,object> _parameter)
		{
			//MoveQueue以外
			if( _operation_code == RequestCode.Move ) return;

			// Move operations return before this point, so only other requests are formatted.
			StringBuilder builder = new StringBuilder();
			builder.AppendFormat("SendOperation {0}:" , _operation_code);
			append_log_packet_params(builder, _parameter);
		}
	}
}
