/*
 * Keeps a point allocation as a map from parameter type to amount and converts it by hand.
 * GetPacket writes each entry with its type cast to a byte key, and SetValue rebuilds the map from
 * such a table.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 基本能力値へのポイント振り分け要求. 能力値の種類をキーに、上げる量を値に持つ.
	/// </summary>
	[PacketAutoSerialize]
	public class ApplyBaseParameterReq : RequestPacketBase
	{
		private Dictionary<BaseParameterType, int> values = new Dictionary<BaseParameterType, int>();

		public ApplyBaseParameterReq()
		{
		}

		public ApplyBaseParameterReq(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		public override RequestCode PacketCode
		{
			get { return RequestCode.ApplyBaseParameter; }
		}

		/// <summary>
		/// 上げる量を設定する. 同じ種類を再び渡すと上書き.
		/// </summary>
		public void Add(BaseParameterType _type, int _value)
		{
			values[_type] = _value;
		}

		/// <summary>
		/// 種類ごとの上げる量. 設定していない種類は 0.
		/// </summary>
		public int GetValue(BaseParameterType _type)
		{
			int value;
			return values.TryGetValue(_type, out value) ? value : 0;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Cleared first so a reused packet keeps no amounts from an earlier table.
			values.Clear();
			foreach (var pair in parameters)
			{
				// Each value must be a boxed int or the cast throws; every other outcome returns
				// true.
				values[(BaseParameterType)pair.Key] = (int)pair.Value;
			}
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			var parameters = new Dictionary<byte, object>();
			foreach (var pair in values)
			{
				parameters[(byte)pair.Key] = pair.Value;
			}
			return parameters;
		}
	}
}
