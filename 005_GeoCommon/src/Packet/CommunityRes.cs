/*
 * Response counterpart of the community request: it carries a command value and the nested
 * parameter dictionary of a CommunityPacketBase. The constructor builds it from a sub-packet, and
 * CreateCommunityPacket turns it back into a typed sub-packet.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	/// コミュニティレスポンスパケット
	/// </summary>
	[PacketAutoSerialize]
	public class CommunityRes : ResponsePacketBase
	{
		private enum ParameterCode : byte
		{
			CommandType = 0,
			Parameter = 1,
		}

		[PacketParameter(Code= (byte)ParameterCode.CommandType, IsOptional = false)]
		public CommunityCommandType Command { get; set; }
		/// <summary>
		/// Browsable(false) and EditorBrowsable(Never) hide the raw dictionary from property grids
		/// and IntelliSense; CreateCommunityPacket gives a typed view of it.
		/// </summary>
		[PacketParameter(Code= (byte)ParameterCode.Parameter, IsOptional = false)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Collections.Generic.Dictionary<byte, object> PacketParamter { get; set; }

		/// <summary>
		/// パケットのデータをSetします
		/// </summary>
		/// <param name="parameters">Setする値</param>
		public override bool SetValue(System.Collections.Generic.Dictionary<byte, object> parameters)
		{
			// Missing keys throw from the indexer; true is returned whenever both casts succeed.
			Command = (CommunityCommandType)parameters[(byte)ParameterCode.CommandType];
			PacketParamter = (System.Collections.Generic.Dictionary<byte, object>)parameters[(byte)ParameterCode.Parameter];
			return true;
		}

		/// <summary>
		/// パケットのデータを取得します
		/// </summary>
		public override System.Collections.Generic.Dictionary<byte, object> GetPacket()
		{
			System.Collections.Generic.Dictionary<byte, object> parameterDictionary = new System.Collections.Generic.Dictionary<byte, object>();

			parameterDictionary[(byte)ParameterCode.CommandType] = Command;
			parameterDictionary[(byte)ParameterCode.Parameter] = PacketParamter;

			return parameterDictionary;
		}

		/// <summary>
		/// レスポンスコードを返す
		/// </summary>
		public override ResponseCode PacketCode
		{
			get { return ResponseCode.Community; }
		}

		public CommunityRes()
		{
		}

		/// <summary>
		/// The command is read from the sub-packet and stored under the outer packet's own key,
		/// beside the sub-packet's GetPacket dictionary.
		/// </summary>
		public CommunityRes(CommunityPacketBase _packet)
		{
			Command = _packet.Command;
			PacketParamter = _packet.GetPacket();
		}

		public CommunityRes(System.Collections.Generic.Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// 解析するためのパケットを生成する関数
		/// </summary>
		/// <typeparam name="T">取得するパケット型</typeparam>
		/// <returns>生成したパケット</returns>
		public T CreateCommunityPacket<T>() where T : CommunityPacketBase, new()
		{
			// T is not checked against Command and SetValue's result is ignored, so the new T is
			// returned even if its parse failed; a null PacketParamter is passed to T.SetValue as
			// it is.
			T result = new T();
			result.SetValue(PacketParamter);
			return result;
		}
	}
}
