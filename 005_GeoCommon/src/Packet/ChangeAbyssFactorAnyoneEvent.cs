/*
 * Carries an event about an abyss factor as three ints: an owner player id, an abyss factor id and
 * a level. It converts between typed properties and a byte-keyed dictionary. SetValue reads the
 * three values from a received dictionary, and GetPacket writes the same three keys back, so the
 * two mirror each other. Every parameter is marked required.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public class ChangeAbyssFactorAnyoneEvent : EventPacketBase
	{
		/// <summary>
		/// Fixed event code for this packet type, the same for every instance.
		/// </summary>
		public override EventCode PacketCode
		{
			get
			{
				return EventCode.ChangeAbyssFactorAnyone;
			}
		}

		private int ownerPlayerId;
		[PacketParameter(Code = (byte)ParameterCode.OwnerPlayerId, IsOptional = false)]
		public int OwnerPlayerId
		{
			get { return ownerPlayerId; }
			set { ownerPlayerId = value; }
		}

		private int abyssFactorId;
		[PacketParameter(Code = (byte)ParameterCode.AbyssFactorId, IsOptional = false)]
		public int AbyssFactorId
		{
			get { return abyssFactorId; }
			set { abyssFactorId = value; }
		}

		private int level;
		[PacketParameter(Code = (byte)ParameterCode.Level, IsOptional = false)]
		public int Level
		{
			get { return level; }
			set { level = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public ChangeAbyssFactorAnyoneEvent() : base()
		{
		}

		public ChangeAbyssFactorAnyoneEvent(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		/// <summary>
		/// Sets all three required values at once, for building an outgoing event before calling
		/// GetPacket.
		/// </summary>
		public ChangeAbyssFactorAnyoneEvent(int ownerPlayerId, int abyssFactorId, int level)
		{
			this.OwnerPlayerId = ownerPlayerId;
			this.AbyssFactorId = abyssFactorId;
			this.Level = level;
		}

		/// <summary>
		/// Casts each entry straight to int. A missing key throws KeyNotFoundException, and a value
		/// of another type throws InvalidCastException. It never returns false.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			OwnerPlayerId = (int)parameters[(byte)ParameterCode.OwnerPlayerId];
			AbyssFactorId = (int)parameters[(byte)ParameterCode.AbyssFactorId];
			Level = (int)parameters[(byte)ParameterCode.Level];

			return true;
		}

		/// <summary>
		/// Builds a new dictionary on each call holding all three values.
		/// </summary>
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> data = new Dictionary<byte, object>();
			data[(byte)ParameterCode.OwnerPlayerId] = OwnerPlayerId;
			data[(byte)ParameterCode.AbyssFactorId] = AbyssFactorId;
			data[(byte)ParameterCode.Level] = Level;
			return data;
		}

		/// <summary>パラメータのキーを定義します。</summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// Keys follow declaration order: OwnerPlayerId is 0, AbyssFactorId is 1 and Level is
			/// 2, so reordering these members changes the wire keys.
			/// </summary>
			OwnerPlayerId = 0,
			AbyssFactorId,
			Level,
		}
	}
}
