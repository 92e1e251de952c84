/*
 * Holds a field set id and a unique id as a two-entry packet keyed 0 and 1, with SetValue and
 * GetPacket reading and writing the same keys. FieldId is derived from UniqueId alone; FieldSetId
 * plays no part in it.
 */
#region




using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;

#endregion

namespace Geo.Common.GameParameter
{
    [PacketAutoSerialize]
    public class OrderFieldPair : PacketContainerBase
    {

        private enum ParameterCode
        {
            FieldSetId = 0,
            UniqueId,
        }


        // デシリアライズ対応
        public OrderFieldPair()
        {

        }


        // コピーコンストラクタ
        public OrderFieldPair(OrderFieldPair left)
        {

            // A null source throws NullReferenceException here; only the two stored ids are
            // copied.
            FieldSetId = left.FieldSetId;
            UniqueId = left.UniqueId;

        }


        public OrderFieldPair(
            int _fieldsetid,
            int _uniqueid)
        {

            FieldSetId = _fieldsetid;
            UniqueId = _uniqueid;

        }


        public OrderFieldPair(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }


        [PacketParameter(Code = (int)ParameterCode.FieldSetId)]
        public int FieldSetId { get; set; }

        [PacketParameter(Code = (int)ParameterCode.UniqueId)]
        public int UniqueId { get; set; }

        public FieldId FieldId
        {
            // Built fresh on each read, so it always reflects the current UniqueId.
            get { return new FieldId(UniqueId); }
        }


        public override bool SetValue(Dictionary<byte, object> parameters)
        {

            // Each key must be present and hold a boxed int, or the lookup or the unboxing throws.
            FieldSetId = ((int)parameters[(int)ParameterCode.FieldSetId]);
            UniqueId = ((int)parameters[(int)ParameterCode.UniqueId]);

            return true;

        }


        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[(int)ParameterCode.FieldSetId] = this.FieldSetId;
            parameters[(int)ParameterCode.UniqueId] = this.UniqueId;
            return parameters;

        }

    }
}
