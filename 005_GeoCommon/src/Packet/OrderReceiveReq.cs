/*
 * Asks to receive an order by sending its ID under byte key 0, which GetPacket writes and SetValue
 * reads back. Command reports Receive, the same value OrderReceiveRes returns, so the command
 * alone does not tell this request from its response.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
namespace Geo.Common.Packet {
	/// <summary>
	/// 個別依頼受信のリクエストを表す適正実行のリクエストパケットです。
	/// </summary>
	[PacketAutoSerialize()]
	public class OrderReceiveReq : OrderPacketBase {

		/// <summary>
		/// キャンセルを表すOrderId
		/// </summary>
		public const int OrderCancelId = 0;
		
		private enum ParameterCode : int {
			
			/// <summary>
			/// This value is shared as the key by both methods and by the attribute's Code.
			/// </summary>
			OrderId = 0,
		}

		/// <summary>
		/// データの設定を行います
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters){
			
			// Needs key 0 holding a boxed int. A missing key throws KeyNotFoundException, and any
			// other boxed type throws InvalidCastException.
			this.OrderId = (int)parameters[(byte)ParameterCode.OrderId];
			
			return true;
		}
		
		/// <summary>
		/// データの取得を行います
		/// </summary>
		public override Dictionary<byte, object> GetPacket(){
			
			Dictionary<byte, object> parameter = new Dictionary<byte, object>();
			
			// Stored as a boxed int, which matches the unboxing in SetValue.
			parameter[(byte)ParameterCode.OrderId] = this.OrderId;
			
			return parameter;
		}

		/// <summary>
		/// Commandを設定する
		/// </summary>
		public override OrderCommandType Command { get { return OrderCommandType.Receive; } }
		
		/// <summary>
		/// 依頼ID
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.OrderId, IsOptional = false)]
		public int OrderId { get; set; }
		
		/// <summary>
		/// デフォルトコンストラクタです。<para />
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public OrderReceiveReq() : base(){
		}

		/// <summary>
		/// <param name="_orderId">依頼ID</param>
		/// </summary>
		public OrderReceiveReq(int _orderId) : base(){
			// The ID is not checked, so OrderCancelId (0) is stored like any other value. The
			// hidden default constructor also leaves OrderId at 0, equal to OrderCancelId.
			this.OrderId = _orderId;
		}
		
		/// <summary>
		/// パラメータより各値をセットするコンストラクタです。
		/// </summary>
		public OrderReceiveReq(Dictionary<byte, object> _parameters) : base(_parameters) {
		}
	}
}
