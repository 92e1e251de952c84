/*
 * Returns the outcome of granting a purchased product: a result code and, optionally, the array of
 * system product ids involved. The array constructor implies success, while the result-code
 * constructor leaves the array null. GetPacket omits a null array and SetValue reads it only when
 * present, so a null array is still null after a round trip.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common.Payment;

namespace Geo.Common.Packet.Billing
{
	/// <summary>
	///     サーバーのアイテム付与結果を示すパケット
	/// </summary>
	[PacketAutoSerialize]
	public class ApplyStoreProductRes : ResponsePacketBase
	{
		/// <summary>
		///     パケットパラメータコード列挙
		/// </summary>
		private enum ParameterCode : byte
		{
			Result = 0,

			AppliedProductIds = 1
		}


		/// <summary>
		///     アイテム付与結果コード列挙
		/// </summary>
		public enum ResultCode : byte
		{
			/// <summary>
			///     アイテム付与成功コード
			/// </summary>
			Success = 0,

			/// <summary>
			///     アイテムが存在しない
			/// </summary>
			NoSuchItem = 1,

			/// <summary>
			///     請求リクエストが不正
			/// </summary>
			BadStoreRequest = 2,

			/// <summary>
			///     内部エラー
			/// </summary>
			ApplyGameError = 3,

			/// <summary>
			///     不明なエラー
			/// </summary>
			UnknownError = 4,
			// The same values under the names the client uses.
			OK = Success,
		}

		public override ResponseCode PacketCode => ResponseCode.ApplyStoreProduct;

		/// <summary>
		///     付与結果コード
		/// </summary>
		[PacketParameter((byte) ParameterCode.Result, IsOptional = true)]
		public ResultCode Result { get; set; }

		/// <summary>
		///     付与済みプロダクトID配列
		///     <para>付与処理完了時、作成に失敗した場合その処理で作成を試みたアイテムのプロダクトID配列が入っている。</para>
		///     <para>
		///         付与処理の途中でエラーが出た場合、作成済みアイテムのプロダクトID配列が入っている。
		///         注）現在のバージョンでは付与処理の開始時に払い出しを行うので、このプロパティは使わなくて良い。
		///     </para>
		/// </summary>
		[PacketParameter((byte) ParameterCode.AppliedProductIds, IsOptional = true)]
		public SystemProductId[] AppliedProductIds { get; set; }


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public ApplyStoreProductRes()
		{
		}

		/// <summary>
		/// Also sets Result to Success; the array reference is stored as given.
		/// </summary>
		public ApplyStoreProductRes(SystemProductId[] _applied_product_ids)
		{
			AppliedProductIds = _applied_product_ids;
			Result = ResultCode.Success;
		}

		public ApplyStoreProductRes(ResultCode _result)
		{
			Result = _result;
		}

		public ApplyStoreProductRes(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}


		/// <summary>
		/// Both keys are optional; missing ones keep their current values.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			if (parameters.ContainsKey((byte) ParameterCode.Result))
			{
				Result = (ResultCode) parameters[(byte) ParameterCode.Result];
			}
			if (parameters.ContainsKey((byte) ParameterCode.AppliedProductIds))
			{
				// The array is cast as a whole, so the entry must arrive as a SystemProductId[].
				AppliedProductIds = (SystemProductId[]) parameters[(byte) ParameterCode.AppliedProductIds];
			}
			return true;
		}


		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			dictionary[(byte) ParameterCode.Result] = Result;
			// Leaving out a null array lets the receiver see its absence as null, rather than
			// receiving a null entry.
			if (AppliedProductIds != null)
			{
				dictionary[(byte) ParameterCode.AppliedProductIds] = AppliedProductIds;
			}
			return dictionary;
		}
	}
}
