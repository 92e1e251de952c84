/*
 * Reports that aragami bullets were gained, as parallel arrays of amounts and bullet ids plus a
 * NotificationType that tells the shape of the data. Senders use the static factories: one pair
 * for GetOne, a checked non-empty pair of arrays for GetAll, or no arrays at all for GetAllNone.
 * Receivers fill the packet with SetValue and then call GetOneAragamiBullet or
 * GetAllAragamiBullet. Each of those answers only for its own Type and returns null otherwise,
 * joining Amounts[i] with AragamiBulletIds[i] into AragamiBulletPair objects.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	///     荒神弾ゲットを知らせるイベントパケット
	/// </summary>
	[PacketAutoSerialize]
	public class AragamiBulletGetEvent : EventPacketBase
	{
		/// <summary>
		///     パケットのパラメーターコード
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// Index i of Amounts and index i of AragamiBulletIds describe the same bullet, so the
			/// two arrays must stay the same length.
			/// </summary>
			Amounts = 0,

			AragamiBulletIds = 1,

			Type = 2
		}

		/// <summary>
		///     荒神弾を一つもらえたことを知らせます
		/// </summary>
		/// <param name="_amount">もらった量</param>
		/// <param name="_aragami_bullet_id">荒神弾ID</param>
		/// <returns>震度弾の量、IDを一つだけ入れたイベント</returns>
		public static AragamiBulletGetEvent CreateOneAragamiBullet(int _amount, int _aragami_bullet_id) //GetOneの場合の構築
		{
			// Each value is wrapped in a one-element array, so the wire form matches the GetAll
			// case.
			var ret = new AragamiBulletGetEvent
			{
				Amounts = new[] { _amount },
				AragamiBulletIds = new[] { _aragami_bullet_id },
				Type = NotificationType.GetOne
			};
			return ret;
		}

		/// <summary>
		///     パーティが荒神弾を獲得したことを知らせる
		///     補足:1つだけでも呼び出して良い
		/// </summary>
		/// <param name="_amounts">荒神弾の量</param>
		/// <param name="_aragami_bullet_ids">荒神弾のID</param>
		/// <returns>荒神弾配列のペアになったイベント</returns>
		public static AragamiBulletGetEvent CreateAllAragamiBullet(int[] _amounts, int[] _aragami_bullet_ids)
		{
			// Each rejected case returns null instead of throwing: either array is null, the
			// lengths differ (for example 3 amounts and 2 ids), or both arrays are empty.
			if (_amounts == null || null == _aragami_bullet_ids)
			{
				return null;
			}
			if (_amounts.Length != _aragami_bullet_ids.Length)
			{
				return null;
			}
			if (_amounts.Length <= 0)
			{
				return null;
			}
			// The caller's arrays are stored by reference, not copied, so later changes to them
			// show up in this packet.
			var ret = new AragamiBulletGetEvent
			{
				Amounts = _amounts,
				AragamiBulletIds = _aragami_bullet_ids,
				Type = NotificationType.GetAll
			};
			return ret;
		}

		/// <summary>
		/// 何も獲得できなかったイベントの作成
		/// </summary>
		/// <returns></returns>
		public static AragamiBulletGetEvent CreateAllNoneAragamiBullet()
		{
			// Only Type is set here; both arrays stay null.
			var ret = new AragamiBulletGetEvent
			{
				Type = NotificationType.GetAllNone
			};
			return ret;
		}

		/// <summary>
		///     パケットコード
		/// </summary>
		public override EventCode PacketCode => EventCode.AragamiBulletGet;
		
		/// <summary>
		///     荒神弾の量
		/// </summary>
		[PacketParameter((byte)ParameterCode.Amounts, IsOptional = false)]
		public int[] Amounts { get; set; }

		/// <summary>
		///     荒神弾のID
		/// </summary>
		[PacketParameter((byte)ParameterCode.AragamiBulletIds, IsOptional = false)]
		public int[] AragamiBulletIds { get; set; }

		/// <summary>
		///     通知の種類
		/// </summary>
		[PacketParameter((byte)ParameterCode.Type, IsOptional = true)]
		public NotificationType Type { get; set; }

		/// <summary>
		///     1つだけもらったなら、それ取得する
		/// </summary>
		/// <returns>単体でもらったがなら、値が返ってくる</returns>
		public AragamiBulletPair GetOneAragamiBullet()
		{
			// Type is checked first, so a GetAll packet holding a single pair still yields null
			// here.
			if (Type != NotificationType.GetOne)
			{
				return null;
			}
			if (Amounts == null || null == AragamiBulletIds)
			{
				return null;
			}
			if (Amounts.Length != AragamiBulletIds.Length)
			{
				return null;
			}
			if (Amounts.Length <= 0)
			{
				return null;
			}
			// Only element 0 is used; any further elements are ignored.
			var bullet_pair = new AragamiBulletPair(AragamiBulletIds[0], Amounts[0]);
			return bullet_pair;
		}

		/// <summary>
		///     全部まとめてもらったなら、それ取得する
		/// </summary>
		/// <returns>全部まとめた成果が帰ってくる</returns>
		public AragamiBulletPair[] GetAllAragamiBullet()
		{
			// Unlike GetOneAragamiBullet, there is no check against zero length, so two empty
			// arrays give an empty result rather than null.
			if (Type != NotificationType.GetAll)
			{
				return null;
			}
			if (Amounts == null || null == AragamiBulletIds)
			{
				return null;
			}
			if (Amounts.Length != AragamiBulletIds.Length)
			{
				return null;
			}
			// Example: Amounts {5, 2} and AragamiBulletIds {10, 11} yield the pairs (id 10, amount
			// 5) and (id 11, amount 2).
			var pair_ary = new AragamiBulletPair[Amounts.Length];
			for (var i = 0; i < Amounts.Length; i++)
			{
				pair_ary[i] = new AragamiBulletPair(AragamiBulletIds[i], Amounts[i]);
			}
			return pair_ary;
		}


		/// <summary>
		///     荒神弾の量とIDのペアです
		/// </summary>
		public class AragamiBulletPair
		{
			/// <summary>
			///     荒神弾の量
			/// </summary>
			public readonly int Amount;

			/// <summary>
			///     荒神弾ID
			/// </summary>
			public readonly int AragamiBulletId;

			/// <summary>
			///     荒神弾の量とIDのペア構築
			/// </summary>
			/// <param name="_id">荒神弾ID</param>
			/// <param name="_amount">荒神弾の量</param>
			public AragamiBulletPair(int _id, int _amount)
			{
				// The constructor takes the id first and the amount second, the reverse of the
				// factory parameters.
				AragamiBulletId = _id;
				Amount = _amount;
			}
		}

		/// <summary>
		///     通知の種類
		/// </summary>
		public enum NotificationType
		{
			/// <summary>
			///     単品獲得
			/// </summary>
			GetOne,

			/// <summary>
			///     すべて獲得
			/// </summary>
			GetAll,

			/// <summary>
			///     何も獲得できなかった
			/// </summary>
			GetAllNone,
			// The same values under the names the client uses.
			AddOne = GetOne,
			// The whole list sent anew, and the list emptied.
			Clean = GetAll,
			ReserveClear = GetAllNone,
		}


		public AragamiBulletGetEvent()
		{
		}

		public AragamiBulletGetEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// Both arrays are required and read by direct index, so a dictionary without them
			// throws KeyNotFoundException.
			Amounts = (int[])parameters[(byte)ParameterCode.Amounts];
			AragamiBulletIds = (int[])parameters[(byte)ParameterCode.AragamiBulletIds];
			if (parameters.ContainsKey((byte)ParameterCode.Type))
			{
				// The value is unboxed straight to NotificationType, so the entry must be that
				// enum or its underlying int. When the key is absent, Type keeps its value, which
				// on a new instance is GetOne (zero).
				Type = (NotificationType)parameters[(byte)ParameterCode.Type];
			}
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			dictionary[(byte)ParameterCode.Amounts] = Amounts;
			dictionary[(byte)ParameterCode.AragamiBulletIds] = AragamiBulletIds;
			// Type is always written, although SetValue treats it as optional.
			dictionary[(byte)ParameterCode.Type] = Type;
			return dictionary;
		}
	}
}
