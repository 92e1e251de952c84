/*
 * Event packet reporting which equipment part broke, carrying the part type as packet parameter
 * code 0; it can be built empty, from a parameter dictionary passed to the base class, or from a
 * part type.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.PacketCode;
    using Geo.Common.GameParameter;
    using System.Collections.Generic;

    public class ArmsBreakEvent : EventPacketBase, IEventPacket
    {
        public override EventCode PacketCode { get { return EventCode.ArmsBreak; } }

        public ArmsBreakEvent()
        {
        }

        public ArmsBreakEvent(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }

        public ArmsBreakEvent(EquipPartsType _type)
        {
            this.PartsType = _type;
        }

        private EquipPartsType partsType;

        [PacketParameter(Code = 0)]
        public EquipPartsType PartsType
        {
            get { return this.partsType; }
            set { this.partsType = value; }
        }

        /// <summary>
        /// Returns this same instance, so code holding only an IEventPacket can use it wherever a
        /// PacketBase is expected.
        /// </summary>
        public PacketBase AsPacketBase()
        {
            return this;
        }
    }
}
