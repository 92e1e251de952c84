/*
 * Carries a batch of field-object collisions in one request as parallel arrays, one array per
 * collision attribute, where index i of every array describes the same collision. The array
 * constructor flattens FieldObjectCollided records into those arrays. GetPacket writes them into a
 * byte-keyed dictionary, and SetValue reads such a dictionary back. CreateCollidedList rebuilds
 * the records from the arrays. HasConsistentLengths is the shared check that all arrays line up,
 * both when a received dictionary is accepted and before records are rebuilt.
 */
using Garnorex.Photon.Packet;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public class CollidedFieldObjectReq : RequestPacketBase
	{
		/// <summary>
		/// Dictionary keys used by SetValue and GetPacket; each value matches the Code in the
		/// corresponding property's PacketParameter attribute, so both paths use the same key for
		/// the same array.
		/// </summary>
		private enum ParameterCode : byte
		{
			CollidedType = 0,
			Timestamp = 1,
			FromFieldObjectType = 2,
			FromFieldObjectId = 3,
			ToFieldObjectType = 4,
			ToFieldObjectId = 5,
			AttackParameterId = 6,
			EnemyPartsId = 7,
			DamageLevel = 8,
			GuardLevel = 9,
			ShotUniqueId = 10,
			ActionUniqueId = 11,
			/// <summary>
			/// Keyed 121 rather than following on from 11; the attribute on ProjectileMasterIds
			/// uses the same 121.
			/// </summary>
			ProjectileMasterId = 121
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public byte[] CollidedTypes { get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public long[] Timestamp { get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public byte[] FromFieldObjectTypes { get; set; }
		/// <summary>
		/// Optional: SetValue assigns it only when its key is present, and GetPacket omits it when
		/// null; CreateCollidedList then uses 0 for each collision's id.
		/// </summary>
		[PacketParameter(Code = 3, IsOptional = true)]
		public int[] FromFieldObjectIdParameters { get; set; }
		[PacketParameter(Code = 4, IsOptional = false)]
		public byte[] ToFieldObjectTypes { get; set; }
		/// <summary>
		/// Optional in the same way as FromFieldObjectIdParameters.
		/// </summary>
		[PacketParameter(Code = 5, IsOptional = true)]
		public int[] ToFieldObjectIdParameters { get; set; }
		[PacketParameter(Code = 6, IsOptional = false)]
		public int[] AttackParameterIds { get; set; }
		[PacketParameter(Code = 7, IsOptional = false)]
		public byte[] EnemyPartsIds { get; set; }
		[PacketParameter(Code = 8, IsOptional = false)]
		public byte[] DamageLevels { get; set; }
		[PacketParameter(Code = 9, IsOptional = false)]
		public byte[] GuardLevels { get; set; }
		[PacketParameter(Code = 10, IsOptional = false)]
		public short[] ShotUniqueIds { get; set; }
		[PacketParameter(Code = 11, IsOptional = false)]
		public short[] ActionUniqueIds { get; set; }
		[PacketParameter(Code = 121, IsOptional = false)]
		public int[] ProjectileMasterIds { get; set; }

		/// <summary>
		/// パラメータから値を設定する
		/// </summary>
		/// <param name="parameters">パラメータ一覧</param>
		/// <returns>設定成功可否</returns>
		public override bool SetValue(System.Collections.Generic.Dictionary<byte, object> parameters)
		{
			// Required keys are read with the dictionary indexer, so a missing key throws
			// KeyNotFoundException and a value of another array type throws InvalidCastException,
			// rather than the method returning false.
			CollidedTypes = (byte[])parameters[(byte)ParameterCode.CollidedType];
			Timestamp = (long[])parameters[(byte)ParameterCode.Timestamp];
			FromFieldObjectTypes = (byte[])parameters[(byte)ParameterCode.FromFieldObjectType];
			// The two id arrays are optional; when the key is absent the property is simply not
			// assigned here.
			if (parameters.ContainsKey((byte) ParameterCode.FromFieldObjectId))
			{
				FromFieldObjectIdParameters = (int[])parameters[(byte)ParameterCode.FromFieldObjectId];
			}
			ToFieldObjectTypes = (byte[])parameters[(byte)ParameterCode.ToFieldObjectType];
			if (parameters.ContainsKey((byte) ParameterCode.ToFieldObjectId))
			{
				ToFieldObjectIdParameters = (int[])parameters[(byte)ParameterCode.ToFieldObjectId];
			}
			AttackParameterIds = (int[])parameters[(byte)ParameterCode.AttackParameterId];
			EnemyPartsIds = (byte[])parameters[(byte)ParameterCode.EnemyPartsId];
			DamageLevels = (byte[])parameters[(byte)ParameterCode.DamageLevel];
			GuardLevels = (byte[])parameters[(byte)ParameterCode.GuardLevel];
			ShotUniqueIds = (short[])parameters[(byte)ParameterCode.ShotUniqueId];
			ActionUniqueIds = (short[])parameters[(byte)ParameterCode.ActionUniqueId];
			ProjectileMasterIds = (int[])parameters[(byte)ParameterCode.ProjectileMasterId];
			// Returns false, rather than throwing, when every key is present but the arrays
			// disagree in length.
			return HasConsistentLengths();
		}

		/// <summary>
		/// True only when CollidedTypes is non-null and every required array is non-null with the
		/// same length; the two optional id arrays may be null, but if present they must match too.
		/// Example: three collision types and two shot ids gives false, while empty arrays
		/// everywhere give true with count 0.
		/// </summary>
		private bool HasConsistentLengths()
		{
			if (CollidedTypes == null)
			{
				return false;
			}
			int count = CollidedTypes.Length;
			return Timestamp != null && Timestamp.Length == count
				&& FromFieldObjectTypes != null && FromFieldObjectTypes.Length == count
				&& (FromFieldObjectIdParameters == null || FromFieldObjectIdParameters.Length == count)
				&& ToFieldObjectTypes != null && ToFieldObjectTypes.Length == count
				&& (ToFieldObjectIdParameters == null || ToFieldObjectIdParameters.Length == count)
				&& AttackParameterIds != null && AttackParameterIds.Length == count
				&& EnemyPartsIds != null && EnemyPartsIds.Length == count
				&& DamageLevels != null && DamageLevels.Length == count
				&& GuardLevels != null && GuardLevels.Length == count
				&& ShotUniqueIds != null && ShotUniqueIds.Length == count
				&& ActionUniqueIds != null && ActionUniqueIds.Length == count
				&& ProjectileMasterIds != null && ProjectileMasterIds.Length == count;
		}

		/// <summary>
		/// Writes required arrays unconditionally, even when null, and the optional id arrays only
		/// when non-null, so a round trip through SetValue keeps them absent.
		/// </summary>
		public override System.Collections.Generic.Dictionary<byte, object> GetPacket()
		{
			System.Collections.Generic.Dictionary<byte, object> parameterDictionary = new System.Collections.Generic.Dictionary<byte, object>();
			parameterDictionary[(byte)ParameterCode.CollidedType] = CollidedTypes;
			parameterDictionary[(byte)ParameterCode.Timestamp] = Timestamp;
			parameterDictionary[(byte)ParameterCode.FromFieldObjectType] = FromFieldObjectTypes;
			if (FromFieldObjectIdParameters != null)
			{
				parameterDictionary[(byte)ParameterCode.FromFieldObjectId] = FromFieldObjectIdParameters;
			}
			parameterDictionary[(byte)ParameterCode.ToFieldObjectType] = ToFieldObjectTypes;
			if (ToFieldObjectIdParameters != null)
			{
				parameterDictionary[(byte)ParameterCode.ToFieldObjectId] = ToFieldObjectIdParameters;
			}
			parameterDictionary[(byte)ParameterCode.AttackParameterId] = AttackParameterIds;
			parameterDictionary[(byte)ParameterCode.EnemyPartsId] = EnemyPartsIds;
			parameterDictionary[(byte)ParameterCode.DamageLevel] = DamageLevels;
			parameterDictionary[(byte)ParameterCode.GuardLevel] = GuardLevels;
			parameterDictionary[(byte)ParameterCode.ShotUniqueId] = ShotUniqueIds;
			parameterDictionary[(byte)ParameterCode.ActionUniqueId] = ActionUniqueIds;
			parameterDictionary[(byte) ParameterCode.ProjectileMasterId] = ProjectileMasterIds;
			return parameterDictionary;
		}

		public override RequestCode PacketCode
		{
			get { return RequestCode.CollidedFieldObject; }
		}

		public CollidedFieldObjectReq()
		{
		}
		public CollidedFieldObjectReq(System.Collections.Generic.Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// Wraps a single collision in a one-element array so it goes through the same flattening
		/// path.
		/// </summary>
		public CollidedFieldObjectReq(FieldObjectCollided collided) : this(new[]{collided})
		{
		}

		/// <summary>
		/// Allocates every array, the optional id arrays included, with one slot per collision, so
		/// a packet built here always sends both id arrays and passes HasConsistentLengths. A null
		/// list throws NullReferenceException at the first Length access.
		/// </summary>
		public CollidedFieldObjectReq(FieldObjectCollided[] collidedList)
		{
			CollidedTypes = new byte[collidedList.Length];
			Timestamp = new long[collidedList.Length];
			FromFieldObjectTypes = new byte[collidedList.Length];
			FromFieldObjectIdParameters = new int[collidedList.Length];
			ToFieldObjectTypes = new byte[collidedList.Length];
			ToFieldObjectIdParameters = new int[collidedList.Length];
			AttackParameterIds = new int[collidedList.Length];
			EnemyPartsIds = new byte[collidedList.Length];
			DamageLevels = new byte[collidedList.Length];
			GuardLevels = new byte[collidedList.Length];
			ShotUniqueIds = new short[collidedList.Length];
			ProjectileMasterIds = new int[collidedList.Length];
			ActionUniqueIds = new short[collidedList.Length];

			for (int i = 0; i < collidedList.Length; i++)
			{
				// Enum-typed attributes are stored as bytes by cast, and CreateCollidedList casts
				// them back to their enum types.
				CollidedTypes[i] = (byte)collidedList[i].Type;
				Timestamp[i] = collidedList[i].Timestamp;
				FromFieldObjectTypes[i] = (byte)collidedList[i].FromFieldObjectType;
				FromFieldObjectIdParameters[i] = collidedList[i].FromFieldObjectIdParameter;
				ToFieldObjectTypes[i] = (byte)collidedList[i].ToFieldObjectType;
				ToFieldObjectIdParameters[i] = collidedList[i].ToFieldObjectIdParameter;
				AttackParameterIds[i] = collidedList[i].AttackParameterId;
				EnemyPartsIds[i] = (byte)collidedList[i].EnemyPartsId;
				DamageLevels[i] = (byte)collidedList[i].DamageLevel;
				GuardLevels[i] = (byte)collidedList[i].GuardLevel;
				ShotUniqueIds[i] = collidedList[i].ShotUniqueId;
				ProjectileMasterIds[i] = collidedList[i].ProjectileMasterId;
				ActionUniqueIds[i] = collidedList[i].ActionUniqueId;
			}
		}
		/// <summary>
		/// Rebuilds one FieldObjectCollided per index from the parallel arrays. Inconsistent
		/// lengths produce an empty array instead of an exception, so the result alone cannot tell
		/// a malformed packet from an empty batch.
		/// </summary>
		public FieldObjectCollided[] CreateCollidedList()
		{
			if (!HasConsistentLengths())
			{
				return new FieldObjectCollided[0];
			}
			FieldObjectCollided[] collidedList = new FieldObjectCollided[CollidedTypes.Length];
			for (int i = 0; i < collidedList.Length; i++)
			{
				FieldObjectCollided collided = new FieldObjectCollided();
				collided.Type = (CollidedType) CollidedTypes[i];
				collided.Timestamp = Timestamp[i];
				collided.FromFieldObjectType = (FieldObjectType) FromFieldObjectTypes[i];
				// An absent optional id array yields 0 for every collision.
				collided.FromFieldObjectIdParameter = FromFieldObjectIdParameters != null ? FromFieldObjectIdParameters[i] : 0;
				collided.ToFieldObjectType = (FieldObjectType) ToFieldObjectTypes[i];
				collided.ToFieldObjectIdParameter = ToFieldObjectIdParameters != null ? ToFieldObjectIdParameters[i] : 0;
				collided.AttackParameterId = AttackParameterIds[i];
				collided.EnemyPartsId = (EnemyPartsId) EnemyPartsIds[i];
				collided.DamageLevel = (DamageLevel) DamageLevels[i];
				collided.GuardLevel = (GuardLevel) GuardLevels[i];
				collided.ShotUniqueId = ShotUniqueIds[i];
				collided.ProjectileMasterId = ProjectileMasterIds[i];
				collided.ActionUniqueId = ActionUniqueIds[i];
				collidedList[i] = collided;
			}
			return collidedList;
		}
	}
}
