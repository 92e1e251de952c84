/*
 * Returns the state of the order currently taken: a result, the order id and status, a deadline,
 * and per-player and per-enemy-species arrays. SetValue and GetPacket are written by hand. Enums
 * travel as ints, and the FieldId array travels as its int values. EnemyDefeatCounts is the only
 * key that may be absent, and null stands for absent in both directions.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 受注中オーダーの進捗状況取得のレスポンス. 復帰時にクライアントが注文の状態を組み立て直すのに使う.
	/// PlayerIds, PlayerDeadCounts, PlayerProgress, PlayerFieldIds はプレイヤーごとに同じ添字で並び、
	/// EnemySpeaciesIds と EnemyDefeatCounts は敵種ごとに同じ添字で並ぶ.
	/// </summary>
	[PacketAutoSerialize()]
	public class OrderProgressRes : OrderPacketBase
	{
		/// <summary>
		/// 結果
		/// </summary>
		public enum ResultType : int
		{
			/// <summary>
			/// FAIL follows as 1.
			/// </summary>
			SUCCESS = 0,
			FAIL,
		}

		/// <summary>
		/// The keys are declared as int but are cast to byte wherever they are used.
		/// </summary>
		private enum ParameterCode : int
		{
			Result = 0,
			OrderId,
			OrderStatus,
			LimitTime,
			PlayerIds,
			PlayerDeadCounts,
			PlayerProgress,
			PlayerFieldIds,
			EnemySpeaciesIds,
			EnemyDefeatCounts,
		}

		public override OrderCommandType Command { get { return OrderCommandType.Progress; } }

		[PacketParameterAttribute(Code = (byte)ParameterCode.Result, IsOptional = false)]
		public ResultType Result { get; set; }

		[PacketParameterAttribute(Code = (byte)ParameterCode.OrderId, IsOptional = false)]
		public int OrderId { get; set; }

		[PacketParameterAttribute(Code = (byte)ParameterCode.OrderStatus, IsOptional = false)]
		public OrderStatusType OrderStatus { get; set; }

		/// <summary>
		/// 期限（DateTime の Ticks）. 0 は期限なし.
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.LimitTime, IsOptional = false)]
		public long LimitTime { get; set; }

		/// <summary>
		/// This class never checks that the player arrays are the same length. Callers must keep
		/// them aligned.
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.PlayerIds, IsOptional = false)]
		public int[] PlayerIds { get; set; }

		[PacketParameterAttribute(Code = (byte)ParameterCode.PlayerDeadCounts, IsOptional = false)]
		public int[] PlayerDeadCounts { get; set; }

		/// <summary>
		/// OrderProgressResultCode の値.
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.PlayerProgress, IsOptional = false)]
		public int[] PlayerProgress { get; set; }

		/// <summary>
		/// This property has no PacketParameter attribute. It reaches the wire only through the
		/// SetValue and GetPacket below.
		/// </summary>
		public FieldId[] PlayerFieldIds { get; set; }

		[PacketParameterAttribute(Code = (byte)ParameterCode.EnemySpeaciesIds, IsOptional = false)]
		public int[] EnemySpeaciesIds { get; set; }

		/// <summary>
		/// Left null by the default constructor, so GetPacket omits the key unless a caller sets
		/// it.
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.EnemyDefeatCounts, IsOptional = true)]
		public int[] EnemyDefeatCounts { get; set; }

		/// <summary>
		/// Gives empty arrays to every field except EnemyDefeatCounts, so GetPacket works on a
		/// fresh instance. In particular, PlayerFieldIds.Length no longer meets null. The
		/// dictionary constructor does not do this.
		/// </summary>
		public OrderProgressRes() : base()
		{
			PlayerIds = new int[0];
			PlayerDeadCounts = new int[0];
			PlayerProgress = new int[0];
			PlayerFieldIds = new FieldId[0];
			EnemySpeaciesIds = new int[0];
		}

		public OrderProgressRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
		}

		/// <summary>
		/// 期限. 期限なしは DateTime.MaxValue.
		/// </summary>
		public DateTime LimitDateTime()
		{
			// Ticks outside DateTime's range throw ArgumentOutOfRangeException. For example, 0
			// gives MaxValue, and any valid tick count gives that exact instant.
			return LimitTime == 0 ? DateTime.MaxValue : new DateTime(LimitTime);
		}

		/// <summary>
		/// EnemyDefeatCounts だけは省略できる. 他のキーが無い時は KeyNotFoundException.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// The value is unboxed as int first and then converted to the enum. This matches the
			// (int) that GetPacket writes.
			Result = (ResultType)(int)parameters[(byte)ParameterCode.Result];
			OrderId = (int)parameters[(byte)ParameterCode.OrderId];
			OrderStatus = (OrderStatusType)(int)parameters[(byte)ParameterCode.OrderStatus];
			// Needs a boxed long. A boxed int here throws InvalidCastException, which is not
			// caught.
			LimitTime = (long)parameters[(byte)ParameterCode.LimitTime];
			PlayerIds = (int[])parameters[(byte)ParameterCode.PlayerIds];
			PlayerDeadCounts = (int[])parameters[(byte)ParameterCode.PlayerDeadCounts];
			PlayerProgress = (int[])parameters[(byte)ParameterCode.PlayerProgress];

			// The ids are rebuilt one by one; for example [3, 7] becomes FieldId(3) and
			// FieldId(7).
			int[] field_values = (int[])parameters[(byte)ParameterCode.PlayerFieldIds];
			PlayerFieldIds = new FieldId[field_values.Length];
			for (int i = 0; i < field_values.Length; ++i)
			{
				PlayerFieldIds[i] = new FieldId(field_values[i]);
			}

			EnemySpeaciesIds = (int[])parameters[(byte)ParameterCode.EnemySpeaciesIds];

			object defeat_counts;
			// TryGetValue lets this key be absent and gives null, so a round trip keeps "absent"
			// as absent.
			EnemyDefeatCounts = parameters.TryGetValue((byte)ParameterCode.EnemyDefeatCounts, out defeat_counts) ? (int[])defeat_counts : null;
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			// Converted before anything else is written. A null PlayerFieldIds therefore throws
			// here, before any other key is written.
			int[] field_values = new int[PlayerFieldIds.Length];
			for (int i = 0; i < PlayerFieldIds.Length; ++i)
			{
				field_values[i] = PlayerFieldIds[i].Value;
			}

			var parameter = new Dictionary<byte, object>();
			// Sent as int so that the cast in SetValue unboxes correctly.
			parameter[(byte)ParameterCode.Result] = (int)Result;
			parameter[(byte)ParameterCode.OrderId] = OrderId;
			parameter[(byte)ParameterCode.OrderStatus] = (int)OrderStatus;
			parameter[(byte)ParameterCode.LimitTime] = LimitTime;
			parameter[(byte)ParameterCode.PlayerIds] = PlayerIds;
			parameter[(byte)ParameterCode.PlayerDeadCounts] = PlayerDeadCounts;
			parameter[(byte)ParameterCode.PlayerProgress] = PlayerProgress;
			parameter[(byte)ParameterCode.PlayerFieldIds] = field_values;
			parameter[(byte)ParameterCode.EnemySpeaciesIds] = EnemySpeaciesIds;
			// Null means the key is omitted, which mirrors the TryGetValue in SetValue.
			if (EnemyDefeatCounts != null)
			{
				parameter[(byte)ParameterCode.EnemyDefeatCounts] = EnemyDefeatCounts;
			}
			return parameter;
		}
	}
}
