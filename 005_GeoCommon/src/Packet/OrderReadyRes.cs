/*
 * Carries the outcome of an order's ready step by copying Result to and from a byte-keyed
 * dictionary. GetPacket writes it under key 0 and SetValue reads the same key, so the enum, the
 * attribute's Code and both methods must stay in step.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
namespace Geo.Common.Packet {
    /// <summary>
    /// 個別依頼受注準備のレスポンスを表す適正実行のレスポンスパケットです。
    /// </summary>
    [PacketAutoSerialize()]
    public class OrderReadyRes : OrderPacketBase {

		/// <summary>
		/// Renumbering this value changes the dictionary key for both methods and for the
		/// attribute's Code together.
		/// </summary>
		private enum ParameterCode : int {
			
			Result = 0,
		}

		/// <summary>
		/// データの設定を行います
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters){
		
			
			// Throws KeyNotFoundException if key 0 is absent, and InvalidCastException unless the
			// stored object is the enum or its underlying type.
			this.Result = (OrderResultCode)parameters[(byte)ParameterCode.Result];
			
			return true;
		}
		
		/// <summary>
		/// データの取得を行います
		/// </summary>
		public override Dictionary<byte, object> GetPacket(){
			
			Dictionary<byte, object> parameter = new Dictionary<byte, object>();
			
			// Stored boxed as OrderResultCode, so SetValue's cast unboxes it directly on a round
			// trip.
			parameter[(byte)ParameterCode.Result] = this.Result;
			
			return parameter;
		}

		/// <summary>
		/// Commandを設定する
		/// </summary>
		public override OrderCommandType Command { get { return OrderCommandType.Ready; } }
		/// <summary>
		/// 結果
		/// 受付の成否が返却されます。
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Result, IsOptional = false)]
		public OrderResultCode Result { get; set; }
		
		/// <summary>
		/// デフォルトコンストラクタです。<para />
		/// </summary>
		public OrderReadyRes() : base(){
		}

		/// <summary>
		/// <param name="_result">結果受付の成否が返却されます。</param>
		/// </summary>
		public OrderReadyRes(OrderResultCode _result) : base(){
			this.Result = _result;
		}
		
		/// <summary>
		/// パラメータより各値をセットするコンストラクタです。
		/// </summary>
		public OrderReadyRes(Dictionary<byte, object> _parameters) : base(_parameters) {
		}
	}
}
