/*
 * Asks the server, after a store payment completes, to grant the items of one system product,
 * which is sent as a single optional entry. GetPacket writes the SystemProductId value itself, and
 * SetValue unboxes it back to that type when the key is present.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using Geo.Common.Payment;

namespace Geo.Common.Packet.Billing
{
	/// <summary>
	///     スマフォ決済完了後にサーバーにアイテム付与を依頼するパケット
	/// </summary>
	[PacketAutoSerialize]
	public class ApplyStoreProduct : RetryableRequestPacketBase
	{
		private enum ParameterCode : byte
		{
			SystemProductId = 0
		}

		public override RequestCode PacketCode => RequestCode.ApplyStoreProduct;

		/// <summary>
		///     システム内プロダクトID
		/// </summary>
		[PacketParameter((byte) ParameterCode.SystemProductId, IsOptional = true)]
		public SystemProductId ProductId { get; set; }


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public ApplyStoreProduct()
		{
		}

		public ApplyStoreProduct(SystemProductId _product_id)
		{
			ProductId = _product_id;
		}

		public ApplyStoreProduct(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}


		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// A missing key leaves ProductId unchanged instead of failing.
			if (parameters.ContainsKey((byte) ParameterCode.SystemProductId))
			{
				ProductId = (SystemProductId) parameters[(byte) ParameterCode.SystemProductId];
			}
			return true;
		}


		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			dictionary[(byte) ParameterCode.SystemProductId] = ProductId;
			return dictionary;
		}
	}
}
