/*
 * Carries the result of a receive request by copying Result to and from byte key 0 of a
 * dictionary. Command returns Receive, the same value as OrderReceiveReq, so the request and the
 * response share one command.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
namespace Geo.Common.Packet {
    /// <summary>
    /// 個別依頼受信のレスポンスを表す適正実行のレスポンスパケットです。
    /// </summary>
    [PacketAutoSerialize()]
    public class OrderReceiveRes : OrderPacketBase {

		private enum ParameterCode : int {
			
			/// <summary>
			/// This value is the key used by GetPacket, SetValue and the attribute's Code.
			/// </summary>
			Result = 0,
		}

		/// <summary>
		/// データの設定を行います
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters){
		
			
			// Throws KeyNotFoundException without key 0, and InvalidCastException unless the value
			// is the enum or its underlying type.
			this.Result = (OrderResultCode)parameters[(byte)ParameterCode.Result];
			
			// Always true; failures surface only as exceptions.
			return true;
		}
		
		/// <summary>
		/// データの取得を行います
		/// </summary>
		public override Dictionary<byte, object> GetPacket(){
			
			Dictionary<byte, object> parameter = new Dictionary<byte, object>();
			
			// Boxed as OrderResultCode, so a round trip through SetValue unboxes it unchanged.
			parameter[(byte)ParameterCode.Result] = this.Result;
			
			return parameter;
		}

		/// <summary>
		/// Commandを設定する
		/// </summary>
		public override OrderCommandType Command { get { return OrderCommandType.Receive; } }

		/// <summary>
		/// 結果受付の成否が返却されます。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Result, IsOptional = false)]
		public OrderResultCode Result { get; set; }
		
		/// <summary>
		/// デフォルトコンストラクタです。<para />
		/// </summary>
		public OrderReceiveRes() : base(){
		}

		/// <summary>
		/// <param name="_result">結果受付の成否が返却されます。</param>
		/// </summary>
		public OrderReceiveRes(OrderResultCode _result) : base(){
			this.Result = _result;
		}
		
		/// <summary>
		/// パラメータより各値をセットするコンストラクタです。
		/// </summary>
		public OrderReceiveRes(Dictionary<byte, object> _parameters) : base(_parameters) {
		}
	}
}
