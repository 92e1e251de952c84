/*
 * Carries a death event for a kind of field object and its ids, converting between typed
 * properties and a byte-keyed parameter dictionary. GetPacket writes the type every time and the
 * id list only when non-null, while SetValue reads back whichever keys are present and returns
 * true.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public class DeadEvent : EventPacketBase
	{
		enum ParameterCode:byte
		{
			SubjectType = 93,
			IdList = 21,
		}

		/// <summary>
		/// Kept out of IntelliSense and property browsers; this constructor leaves Type at its
		/// default value and Ids null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public DeadEvent()
		{
		}
		public DeadEvent(FieldObjectType type,  int[] ids)
		{
			this.Type = type;
			this.Ids = ids;
		}

		public DeadEvent(Dictionary<byte, object> _parameters) :
			base(_parameters)
		{
		}

		private FieldObjectType type;
		[PacketParameter(Code = (byte)ParameterCode.SubjectType, IsOptional = true)]
		public FieldObjectType Type
		{
			get { return this.type; }
			set { this.type = value; } 
		}

		private int[] ids;
		[PacketParameter(Code = (byte)ParameterCode.IdList, IsOptional = true)]
		public int[] Ids
		{
			get { return this.ids; }
			set { this.ids = value; }
		}

		public override EventCode PacketCode
		{
			get { return EventCode.Dead; }
		}


		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// A missing key leaves the property's current value in place instead of resetting it.
			if (parameters.ContainsKey((byte)ParameterCode.SubjectType))
			{
				this.Type = (FieldObjectType)parameters[(byte)ParameterCode.SubjectType];
			}
			if (parameters.ContainsKey((byte)ParameterCode.IdList))
			{
				this.Ids = (int[])parameters[(byte)ParameterCode.IdList];
			}

			return true;

		}

		public override Dictionary<byte, object> GetPacket()
		{
			var packet = new Dictionary<byte, object>();

			packet[(byte)ParameterCode.SubjectType] = this.Type;
			if (this.Ids != null)
			{
				packet[(byte)ParameterCode.IdList] = this.Ids;
			}

			return packet;
		}
	}
}
