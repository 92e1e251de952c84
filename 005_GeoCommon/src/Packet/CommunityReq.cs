/*
 * Wraps a community sub-packet inside a request as a command value plus that sub-packet's own
 * parameter dictionary, and unwraps it again on the receiving side through CreateFriendPacket.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	/// フレンド送信パケット
	/// </summary>
	[PacketAutoSerialize]
	public class CommunityReq : RequestPacketBase
	{
		private enum ParameterCode : byte
		{
			CommandType = 0,
			PacketParamter = 1,
		}

		[PacketParameter(Code=(byte)ParameterCode.CommandType, IsOptional = false)]
		public CommunityCommandType Command { get; set; }
		[PacketParameter(Code=(byte)ParameterCode.PacketParamter, IsOptional = false)]
		public System.Collections.Generic.Dictionary<byte, object> PacketParamter { get; set; }

		/// <summary>
		/// パケットのデータをSetします
		/// </summary>
		/// <param name="parameters">Setする値</param>
		public override bool SetValue(System.Collections.Generic.Dictionary<byte, object> parameters)
		{
			// Both keys are required and read by indexer, so a missing key throws; the method
			// returns true whenever it gets past the casts.
			Command = (CommunityCommandType)parameters[(byte)ParameterCode.CommandType];
			PacketParamter = (System.Collections.Generic.Dictionary<byte, object>)parameters[(byte)ParameterCode.PacketParamter];
			return true;
		}

		/// <summary>
		/// パケットのデータを取得します
		/// </summary>
		public override System.Collections.Generic.Dictionary<byte, object> GetPacket()
		{
			System.Collections.Generic.Dictionary<byte, object> parameterDictionary = new System.Collections.Generic.Dictionary<byte, object>();

			// The command is stored as the enum value itself, and SetValue casts it straight back.
			parameterDictionary[(byte)ParameterCode.CommandType] = Command;
			parameterDictionary[(byte)ParameterCode.PacketParamter] = PacketParamter;

			return parameterDictionary;
		}

		/// <summary>
		/// リクエストコードを返す
		/// </summary>
		public override RequestCode PacketCode
		{
			get { return RequestCode.Community; }
		}

		public CommunityReq()
		{
		}

		/// <summary>
		/// Copies the sub-packet's command and takes its GetPacket dictionary as the nested
		/// parameter set.
		/// </summary>
		public CommunityReq(CommunityPacketBase _packet)
		{
			Command = _packet.Command;
			PacketParamter = _packet.GetPacket();
		}

		public CommunityReq(System.Collections.Generic.Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// 解析するためのパケットを生成する関数
		/// </summary>
		/// <typeparam name="T">取得するパケット型</typeparam>
		/// <returns>生成したパケット</returns>
		public T CreateFriendPacket<T>() where T : CommunityPacketBase, new()
		{
			// Nothing here checks that T matches Command, and the bool returned by SetValue is
			// discarded, so a failed parse still returns the new T.
			T result = new T();
			result.SetValue(PacketParamter);
			return result;
		}
	}
}
