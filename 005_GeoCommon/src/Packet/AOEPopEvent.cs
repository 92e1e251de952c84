/*
 * Carries the placement of an area effect as a byte-keyed parameter dictionary. A sender fills the
 * properties through the value constructor or the setters, and GetPacket writes them under the
 * ParameterCode keys. A receiver passes a dictionary to the dictionary constructor or to SetValue,
 * which reads the same keys back into the properties. The four required keys are read without a
 * presence check, while the vector, user object and field entries are read only when present. The
 * ObjectId integer is also exposed wrapped as a FieldObjectId.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	///     AOEを配置するイベント
	/// </summary>
	[PacketAutoSerialize]
	public class AOEPopEvent : EventPacketBase, IPopObjectPacket
	{
		/// <summary>
		///     パケットのパラメーターコード
		/// </summary>
		private enum ParameterCode
		{
			/// <summary>
			///     AOEマスターID
			/// </summary>
			AOEId = 0,

			/// <summary>
			///     親のID（周囲に影響を与える場合はユーザーID、設置などならアイテムID）
			/// </summary>
			MasterId = 1,

			/// <summary>
			///     AOEの重心座標。ゲーム中の絶対座標を現します
			/// </summary>
			Position = 2,

			/// <summary>
			///     AOEの重心Y軸回転
			/// </summary>
			RotationY = 3,

			/// <summary>
			///     AOEが発火した基準時間からどれだけ時間が経過したか（ミリ秒単位）
			/// </summary>
			TimeFromActivated = 4,

			/// <summary>
			///     AOEが持つVector3値その2。型ごとの意義は、AoeMasterデータを参照してください
			/// </summary>
			VectorValue2 = 5,

			/// <summary>
			///     AOEが持つVector3値。型ごとの意義は、AoeMasterデータを参照してください
			/// </summary>
			VectorValue1 = 6,

			/// <summary>
			///     AOEにふられたフィールドオブジェクトID
			/// </summary>
			ObjectId = 7,
			/// <summary>
			/// この場合の親ユーザーID
			/// </summary>
			UserObjectId = 8,

			/// <summary>
			/// フィールドID
			/// </summary>
			FieldId=9
		}

		/// <summary>
		///     パケットタイプを取得する
		/// </summary>
		public override EventCode PacketCode => EventCode.AOEPop;

		/// <summary>
		///     AOEマスターID
		/// </summary>
		[PacketParameter((byte) ParameterCode.AOEId, IsOptional = false)]
		public int AOEId { get; set; }

		/// <summary>
		///     親のID（周囲に影響を与える場合はユーザーID、設置物ならアイテムID）
		/// </summary>
		[PacketParameter((byte) ParameterCode.MasterId, IsOptional = false)]
		public int Masterid { get; set; }

		/// <summary>
		///     AOEが持つVector3値
		/// </summary>
		[PacketParameter((byte) ParameterCode.VectorValue1, IsOptional = true)]
		public float[] VectorValue1 { get; set; }

		/// <summary>
		/// Second three-float vector; like VectorValue1 it may be null, and GetPacket then leaves
		/// it out of the packet.
		/// </summary>
		[PacketParameter((byte) ParameterCode.VectorValue2, IsOptional = true)]
		public float[] VectorValue2 { get; set; }

		/// <summary>
		/// Milliseconds since the effect's reference activation time; it is required, so SetValue
		/// indexes its key without checking for it.
		/// </summary>
		[PacketParameter((byte) ParameterCode.TimeFromActivated, IsOptional = false)]
		public int TimeFromActivatedMSec { get; set; }

		/// <summary>
		///     FieldObjectId
		/// </summary>
		[PacketParameter((byte) ParameterCode.ObjectId, IsOptional = false)]
		public int ObjectId { get; set; }
		/// <summary>
		/// Optional when reading, but GetPacket always writes it, so 0 is sent if it was never set.
		/// </summary>
		[PacketParameter((byte)ParameterCode.UserObjectId,IsOptional = true)]
		public int UserObjectId { get; set; }
		[PacketParameter((byte) ParameterCode.FieldId, IsOptional = true)]
		public FieldId FieldId { get; set; }

		/// <summary>
		///     ポップするオブジェクトのフィールドオブジェクトID
		/// </summary>
		public FieldObjectId FieldObjectId => new FieldObjectId(ObjectId);


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public AOEPopEvent()
		{
		}

		public AOEPopEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// Sets every parameter property in one call; each vector is stored as the float array that
		/// GetFloats returns.
		/// </summary>
		public AOEPopEvent(int aoeId, int masterId, IVector3 vec1, IVector3 vec2, int timeFromActivatedMSec, int objectId, int userObjectId, FieldId _field_id)
		{
			AOEId = aoeId;
			Masterid = masterId;
			VectorValue1 = vec1.GetFloats();
			VectorValue2 = vec2.GetFloats();
			TimeFromActivatedMSec = timeFromActivatedMSec;
			ObjectId = objectId;
			UserObjectId = userObjectId;
			FieldId = _field_id;
		}

		/// <summary>
		///     パケットからフィールドをセットする
		/// </summary>
		/// <param name="parameters">フィールドに取り込むパケット</param>
		/// <returns>成、否</returns>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Required entries are read by direct index: a dictionary missing AOEId, MasterId,
			// TimeFromActivated or ObjectId throws KeyNotFoundException, and a boxed value of
			// another type throws InvalidCastException on unboxing.
			AOEId = (int) parameters[(byte) ParameterCode.AOEId];
			Masterid = (int) parameters[(byte) ParameterCode.MasterId];
			if (parameters.ContainsKey((byte) ParameterCode.VectorValue1))
			{
				VectorValue1 = (float[]) parameters[(byte) ParameterCode.VectorValue1];
			}
			if (parameters.ContainsKey((byte) ParameterCode.VectorValue2))
			{
				VectorValue2 = (float[]) parameters[(byte) ParameterCode.VectorValue2];
			}
			TimeFromActivatedMSec = (int) parameters[(byte) ParameterCode.TimeFromActivated];
			ObjectId = (int) parameters[(byte) ParameterCode.ObjectId];
			if (parameters.ContainsKey((byte) ParameterCode.UserObjectId))
			{
				UserObjectId = (int) parameters[(byte) ParameterCode.UserObjectId];
			}
			// FieldId travels as a bare int and is wrapped again here; when the key is absent the
			// property keeps whatever it held before.
			if (parameters.ContainsKey((byte)ParameterCode.FieldId))
			{
				FieldId = new FieldId((int)parameters[(byte)ParameterCode.FieldId]);
			}
			return true;
		}

		/// <summary>
		///     フィールドからパケットを作る
		/// </summary>
		/// <returns>フィールドから作ったパケット</returns>
		public override Dictionary<byte, object> GetPacket()
		{
			// A new dictionary is built on each call, so a caller can change the result without
			// touching this packet's properties.
			var dictionary = new Dictionary<byte, object>();
			dictionary[(byte) ParameterCode.AOEId] = AOEId;
			dictionary[(byte) ParameterCode.MasterId] = Masterid;
			if (VectorValue1 != null)
			{
				dictionary[(byte) ParameterCode.VectorValue1] = VectorValue1;
			}
			if (VectorValue2 != null)
			{
				dictionary[(byte) ParameterCode.VectorValue2] = VectorValue2;
			}
			dictionary[(byte) ParameterCode.TimeFromActivated] = TimeFromActivatedMSec;
			dictionary[(byte) ParameterCode.ObjectId] = ObjectId;
			dictionary[(byte) ParameterCode.UserObjectId] = UserObjectId;
			// Always written as the plain int FieldId.Value, which SetValue wraps again on the
			// receiving side.
			dictionary[(byte) ParameterCode.FieldId] = FieldId.Value;
			return dictionary;
		}
	}
}
