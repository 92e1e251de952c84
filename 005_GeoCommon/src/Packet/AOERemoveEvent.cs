using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	///     AOEを	削除するイベント
	/// </summary>
	[PacketAutoSerialize]
	public class AOERemoveEvent : EventPacketBase, IPopObjectPacket
	{
		/// <summary>
		/// パケットのパラメータコード
		/// </summary>
	  private enum ParameterCode
		{
			/// <summary>
			/// IDの配列
			/// </summary>
			IdArray=0,
			/// <summary>
			/// フィールドID
			/// </summary>
			FieldId=1
		}
		/// <summary>
		/// パケットタイプを取得する
		/// </summary>
		public override EventCode PacketCode => EventCode.AOERemove;
		/// <summary>
		/// 削除するAOEのフィールドオブジェクトID配列
		/// </summary>
		[PacketParameter((byte)ParameterCode.IdArray,IsOptional = false)]
		public int[] AOEIds { get; set; }

		/// <summary>
		/// フィールドID
		/// </summary>
		[PacketParameter((byte)ParameterCode.FieldId,IsOptional = true)]
		public FieldId FieldId { get; set; }

		/// <summary>
		/// 構築
		/// </summary>
		public AOERemoveEvent()
		{
		}
		/// <summary>
		/// パケットから構築
		/// </summary>
		/// <param name="_parameters"></param>
		public AOERemoveEvent(Dictionary<byte,object> _parameters):base(_parameters)
		{
		}

		/// <summary>
		/// 直接値から構築
		/// </summary>
		/// <param name="_ids"></param>
		/// <param name="_field_id"></param>
		public AOERemoveEvent(int[] _ids,FieldId _field_id)
		{
			if (_ids == null)
			{
				throw new ArgumentNullException("_ids","Nullでは渡さないでください");
			}
			AOEIds = _ids;
			FieldId = _field_id;
		}
		/// <summary>
		/// パケットからフィールドをセットする
		/// </summary>
		/// <param name="parameters">フィールドに取り込むパケット</param>
		/// <returns>成、否</returns>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// The id array is required, so this indexer throws if the key is missing; FieldId
			// stays unchanged when its key is absent.
			AOEIds = (int[])parameters[(byte) ParameterCode.IdArray];
			if (parameters.ContainsKey((byte) ParameterCode.FieldId))
			{
				FieldId = new FieldId((int)parameters[(byte) ParameterCode.FieldId]);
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
			dictionary[(byte) ParameterCode.IdArray] = AOEIds;
			dictionary[(byte) ParameterCode.FieldId] = FieldId.Value;
			return dictionary;
		}
	}
}
