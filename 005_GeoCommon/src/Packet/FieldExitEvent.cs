/*
 * Carries an event listing objects that left a field, converting between typed properties and a
 * byte-keyed dictionary. Every parameter is marked optional. SetValue assigns only the keys
 * present, while GetPacket always writes the subject type and field id but writes the two id
 * arrays only when they are set. FieldObjectId and FieldId travel as plain ints and are wrapped or
 * unwrapped at each end.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public sealed class FieldExitEvent : EventPacketBase, IPopObjectPacket
	{
		public override EventCode PacketCode
		{
			get
			{
				return EventCode.FieldExit;
			}
		}

		/// <summary>
		/// Written on every GetPacket call even though it is marked optional, so an unset value
		/// goes out as the enum's default.
		/// </summary>
		private FieldObjectType subjectType;
		[PacketParameter(Code = (byte)ParameterCode.SubjectType, IsOptional = true)]
		public FieldObjectType Type
		{
			get { return subjectType; }
			set { subjectType = value; }
		}

		private int[] ids;
		[PacketParameter(Code = (byte)ParameterCode.IdList, IsOptional = true)]
		public int[] Ids
		{
			get { return ids; }
			set { ids = value; }
		}

		/// <summary>
		/// Sent under its own key as raw ints, apart from the plain Ids list.
		/// </summary>
		private FieldObjectId[] fieldObjectIds;
		[PacketParameter(Code = (byte)ParameterCode.FieldObjectIds, IsOptional = true)]
		public FieldObjectId[] ExitedFieldObjectIds
		{
			get { return fieldObjectIds; }
			set { fieldObjectIds = value; }
		}

		private FieldId fieldId;
		[PacketParameter(Code = (byte)ParameterCode.FieldId, IsOptional = true)]
		public FieldId FieldId
		{
			get { return fieldId; }
			set { fieldId = value; }
		}

		public FieldExitEvent() : base()
		{
		}

		public FieldExitEvent(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		/// <summary>
		/// Assigns a property only when its key is present, so properties absent from the
		/// dictionary keep whatever value they already held.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			if (parameters.ContainsKey((byte)ParameterCode.SubjectType))
				Type = (FieldObjectType)parameters[(byte)ParameterCode.SubjectType];
			if (parameters.ContainsKey((byte)ParameterCode.IdList))
				Ids = (int[])parameters[(byte)ParameterCode.IdList];
			if (parameters.ContainsKey((byte)ParameterCode.FieldObjectIds))
			{
				// Wraps each element in order: a received int[] {7, 9} becomes two FieldObjectId
				// values built from 7 and 9.
				int[] raw_ids = parameters[(byte)ParameterCode.FieldObjectIds] as int[];
				FieldObjectId[] ids = new FieldObjectId[raw_ids.Length];
				for (int i = 0; i < raw_ids.Length; i++)
				{
					ids[i] = new FieldObjectId(raw_ids[i]);
				}
				ExitedFieldObjectIds = ids;
			}
			if (parameters.ContainsKey((byte)ParameterCode.FieldId))
				FieldId = new FieldId((int)parameters[(byte)ParameterCode.FieldId]);
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> data = new Dictionary<byte, object>();
			// Type and FieldId are written unconditionally, unlike the two arrays, which are
			// skipped when null.
			data[(byte)ParameterCode.SubjectType] = this.Type;
			if (Ids != null)
				data[(byte)ParameterCode.IdList] = Ids;
			if (ExitedFieldObjectIds != null)
			{
				// Reverses the unwrapping in SetValue: each FieldObjectId is reduced to its Value
				// so the dictionary holds an int[].
				int[] raw_ids = new int[ExitedFieldObjectIds.Length];
				for (int i = 0; i < ExitedFieldObjectIds.Length; i++)
				{
					raw_ids[i] = ExitedFieldObjectIds[i].Value;
				}
				data[(byte)ParameterCode.FieldObjectIds] = raw_ids;
			}
			data[(byte)ParameterCode.FieldId] = FieldId.Value;
			return data;
		}

		/// <summary>パラメータのキーを定義します。</summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// Key numbers are set explicitly and not in declaration order, so each member's
			/// assigned value, not its position, is its wire key.
			/// </summary>
			SubjectType = 93,
			IdList = 21,
			FieldObjectIds = 0,
			FieldId = 1,
		}
	}
}
