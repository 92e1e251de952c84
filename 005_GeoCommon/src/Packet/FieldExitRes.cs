/*
 * Carries the result of leaving a field as a response packet, converting it to and from a
 * dictionary keyed by parameter code. SetValue reads the result back from received parameters,
 * GetPacket builds them for sending, and PacketCode tags the packet as the field-exit response.
 */
namespace Geo.Common.Packet
{
	/// <summary>
	/// フィールドからのログアウトレスポンス
	/// </summary>
	[PacketAutoSerializeAttribute]
	public class FieldExitRes : ResponsePacketBase
	{
		#region クラスメンバ
		/// <summary>結果</summary>
		[Garnorex.Photon.Packet.PacketParameterAttribute(Code = 0x00, IsOptional = true)]
		public Geo.Common.GameParameter.RequestResult Result { get; set; }
		#endregion
		
		#region パケットハンドル

		/// <summary>パケットからデータ抽出</summary>
		/// <param name="_parameters">パケットのオブジェクト</param>
		/// <returns>成功：true、失敗：false</returns>
		public override bool SetValue(System.Collections.Generic.Dictionary<byte, object> _parameters)
		{
			// A missing key leaves Result at its current value, which is the enum default for a
			// new instance; a present value must unbox to RequestResult or the cast throws.
			if (_parameters.ContainsKey(0x00)){ Result = (Geo.Common.GameParameter.RequestResult)_parameters[0x00]; }
			// Returns true whether or not the key was present.
			return true;
		}
		
		/// <summary>データをパケット化</summary>
		/// <returns>生成されたパケット</returns>
		public override System.Collections.Generic.Dictionary<byte, object> GetPacket()
		{
			System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object>();
			// Written every time, though the attribute marks it optional, so SetValue on this
			// output always finds key 0x00.
			parameters[0x00] = Result;
			return parameters;
		}
		/// <summary>パケットコードの取得</summary>
		public override Geo.Common.PacketCode.ResponseCode PacketCode { get { return Geo.Common.PacketCode.ResponseCode.FieldExit; } }
		#endregion

		#region コンストラクタ

		/// <summary>コンストラクタ</summary>
		public FieldExitRes() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_result">結果</param>
		public FieldExitRes(	Geo.Common.GameParameter.RequestResult _result)
		{
			Result = _result;
		}

		/// <summary>コンストラクタ</summary>
		/// <param name="_parameters">パケットのデータ</param>
		public FieldExitRes(System.Collections.Generic.Dictionary<byte, object> _parameters) : base(_parameters) { }
		#endregion
	}
}
