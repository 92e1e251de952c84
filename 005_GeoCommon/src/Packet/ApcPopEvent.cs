/*
 * Carries the appearance of an APC: its master id, owner, position, Y rotation in degrees, arms
 * mode and field. Each typed value has a raw twin that is what goes on the wire. FieldObjectId and
 * OwnerObjectId wrap int parameters, ArmsMode casts a byte parameter, and their internal setters
 * write through to those raw properties. GetPacket writes every parameter except a null Position.
 * SetValue reads each key only when it is present, so a partial dictionary leaves the unread
 * properties at their previous values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	///     APCを配置するイベント
	/// </summary>
	[PacketAutoSerialize]
	public class ApcPopEvent : EventPacketBase, IApcPopPacket, IPopObjectPacket
	{
		/// <summary>
		///     パケットのパラメーターコード
		/// </summary>
		private enum ParameterCode
		{
			/// <summary>
			/// Wire keys; the dictionary stores these values cast to byte, so renumbering them
			/// changes what the other end reads.
			/// </summary>
			FieldObjectId = 0,

			ApcMasterId = 1,

			OwnerObjectId = 2,

			Position = 3,

			RotationY = 4,

			ArmsMode = 5,

			FieldId=6
		}

		/// <summary>
		///     パケットタイプを取得する
		/// </summary>
		public override EventCode PacketCode => EventCode.ApcPop;

		/// <summary>
		///     フィールドオブジェクトID（パラメータ値）
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameter((byte) ParameterCode.FieldObjectId, IsOptional = true)]
		public int FieldObjectIdParameter { get; set; }

		/// <summary>
		///     APCのID
		/// </summary>
		[PacketParameter((byte) ParameterCode.ApcMasterId, IsOptional = true)]
		public int ApcMasterId { get; set; }

		/// <summary>
		///     オーナーのオブジェクトID
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameter((byte) ParameterCode.OwnerObjectId, IsOptional = true)]
		public int OwnerObjectIdParameter { get; set; }

		/// <summary>
		///     ゲーム中の絶対位置
		/// </summary>
		[PacketParameter((byte) ParameterCode.Position, IsOptional = true)]
		public float[] Position { get; set; }

		/// <summary>
		///     Y軸回転
		/// </summary>
		[PacketParameter((byte) ParameterCode.RotationY, IsOptional = true)]
		public float RotationYDegree { get; set; }

		/// <summary>
		///     使用中の攻撃モード（パラメータ表現。可視化した武器が影響するので、武器にかかわらずAPCを見せたい場合はNoneを使用）
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PacketParameter((byte) ParameterCode.ArmsMode, IsOptional = true)]
		public byte ArmsModeParameter { get; set; }

		[PacketParameter((byte) ParameterCode.FieldId, IsOptional = true)]
		public FieldId FieldId { get; set; }

		/// <summary>
		///     フィールドオブジェクトID（オブジェクト表現）
		/// </summary>
		public FieldObjectId FieldObjectId
		{
			// A new wrapper is built on each get from the raw int, so the typed and raw forms
			// cannot disagree.
			get { return new FieldObjectId(FieldObjectIdParameter); }
			internal set { FieldObjectIdParameter = value.Value; }
		}

		/// <summary>
		///     オーナーのオブジェクトID
		/// </summary>
		public FieldObjectId OwnerObjectId
		{
			get { return new FieldObjectId(OwnerObjectIdParameter); }
			internal set { OwnerObjectIdParameter = value.Value; }
		}

		/// <summary>
		///     使用中の攻撃モード（オブジェクト表現。可視化した武器が影響するので、武器にかかわらずAPCを見せたい場合はNoneを使用）
		/// </summary>
		public ArmsModeType ArmsMode
		{
			// A plain cast of the raw byte; a byte with no matching ArmsModeType member still
			// converts and yields an unnamed enum value.
			get { return (ArmsModeType) ArmsModeParameter; }
			internal set { ArmsModeParameter = (byte) value; }
		}


		public ApcPopEvent()
		{
		}

		public ApcPopEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		/// <summary>
		/// Goes through the internal typed setters, which store the raw int and byte forms; the
		/// position is flattened with ToFloats.
		/// </summary>
		public ApcPopEvent(int apcMasterId, ArmsModeType armsMode, FieldObjectId fieldObjectId, FieldObjectId ownerObjectId, IVector3 position, float rotaionYdeg, FieldId fieldId)
		{
			ApcMasterId = apcMasterId;
			ArmsMode = armsMode;
			FieldObjectId = fieldObjectId;
			OwnerObjectId = ownerObjectId;
			Position = position.ToFloats();
			RotationYDegree = rotaionYdeg;
			FieldId = fieldId;
		}

		/// <summary>
		///     パケットからフィールドをセットする
		/// </summary>
		/// <param name="parameters">フィールドに取り込むパケット</param>
		/// <returns>成、否</returns>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Every key is optional here, unlike AOEPopEvent. An empty dictionary changes nothing,
			// and true is returned whenever no cast throws.
			if (parameters.ContainsKey((byte) ParameterCode.FieldObjectId))
			{
				FieldObjectIdParameter = (int) parameters[(byte) ParameterCode.FieldObjectId];
			}
			if (parameters.ContainsKey((byte) ParameterCode.ApcMasterId))
			{
				ApcMasterId = (int) parameters[(byte) ParameterCode.ApcMasterId];
			}
			if (parameters.ContainsKey((byte) ParameterCode.OwnerObjectId))
			{
				OwnerObjectIdParameter = (int) parameters[(byte) ParameterCode.OwnerObjectId];
			}
			if (parameters.ContainsKey((byte) ParameterCode.Position))
			{
				Position = (float[]) parameters[(byte) ParameterCode.Position];
			}
			if (parameters.ContainsKey((byte) ParameterCode.RotationY))
			{
				RotationYDegree = (float) parameters[(byte) ParameterCode.RotationY];
			}
			if (parameters.ContainsKey((byte) ParameterCode.ArmsMode))
			{
				ArmsModeParameter = (byte) parameters[(byte) ParameterCode.ArmsMode];
			}
			if (parameters.ContainsKey((byte) ParameterCode.FieldId))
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
			var dictionary = new Dictionary<byte, object>();

			// The id parameters are sent even when zero, because the int properties have no unset
			// state.
			dictionary[(byte)ParameterCode.FieldObjectId] = FieldObjectIdParameter;
			dictionary[(byte) ParameterCode.ApcMasterId] = ApcMasterId;
			dictionary[(byte)ParameterCode.OwnerObjectId] = OwnerObjectIdParameter;
			if (Position != null)
			{
				dictionary[(byte) ParameterCode.Position] = Position;
			}
			dictionary[(byte) ParameterCode.RotationY] = RotationYDegree;
			dictionary[(byte) ParameterCode.ArmsMode] = ArmsModeParameter;
			// FieldId is sent as its int Value, matching the wrap in SetValue.
			dictionary[(byte) ParameterCode.FieldId] = FieldId.Value;
			return dictionary;
		}
	}
}
