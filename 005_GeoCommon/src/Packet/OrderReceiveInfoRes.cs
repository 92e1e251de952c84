/*
 * Carries the order ID returned for a receive-info exchange. GetPacket writes OrderId under byte
 * key 0 and SetValue reads it back from that key.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
namespace Geo.Common.Packet {
    /// <summary>
	/// 個人依頼受信・情報取得時のレスポンスを表す適性実行のレスポンスパケットです
	/// </summary>
	[PacketAutoSerialize()]
	public class OrderReceiveInfoRes : OrderPacketBase{
		
		private enum ParameterCode : int {
			
			/// <summary>
			/// This value is the key shared by both methods and the attribute's Code, so changing
			/// it affects all three.
			/// </summary>
			OrderId = 0,
		}

		/// <summary>
		/// データの設定を行います
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters){
			
			// Throws KeyNotFoundException when key 0 is absent, and InvalidCastException unless
			// the value is a boxed int, so a long or byte fails here.
			this.OrderId = (int)parameters[(byte)ParameterCode.OrderId];
			
			// Always true; bad input shows up only as the exceptions above.
			return true;
		}
		
		/// <summary>
		/// データの取得を行います
		/// </summary>
		public override Dictionary<byte, object> GetPacket(){
			
			Dictionary<byte, object> parameter = new Dictionary<byte, object>();
			
			parameter[(byte)ParameterCode.OrderId] = this.OrderId;
			
			return parameter;
		}

		/// <summary>
		/// Commandを設定する
		/// </summary>
		public override OrderCommandType Command { get { return OrderCommandType.ReceiveInfo; } }

		/// <summary>
		/// 依頼ID。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.OrderId, IsOptional = false)]
		public int OrderId { get; set; }

		/// <summary>
		/// デフォルトコンストラクタです。<para />
		/// </summary>
		public OrderReceiveInfoRes() : base(){
		}

		/// <summary>
		/// <param name="_orderid">依頼ID</param>
		/// </summary>
		public OrderReceiveInfoRes(int _orderid) : base() {
			// No range check: zero or negative IDs are stored as given.
			this.OrderId = _orderid;
		}
		
		/// <summary>
		/// パラメータより各値をセットするコンストラクタです。
		/// </summary>
		public OrderReceiveInfoRes(Dictionary<byte, object> _parameters) : base(_parameters) {
		}
    }
}
