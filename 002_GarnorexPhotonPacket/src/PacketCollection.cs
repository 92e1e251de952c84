/*
 * Bundles several packets into one. StorePackets records each packet's Code and GetPacket
 * dictionary in two parallel arrays, which PacketBase then transfers as entries 0 and 1 of this
 * packet's own dictionary. On receipt, the dictionary constructor refills the arrays, and
 * GetEventDataArray pairs them by index into EventData items.
 */
namespace Garnorex.Photon.Packet
{
    public class PacketCollection : PacketBase
    {
        public const byte PacketCode = 0;
        private const byte ParameterCode_Codes = 0;
        private const byte ParameterCode_Collection = 1;
        /// <summary>
        /// Runs parallel to parameters: index i of both arrays describes the same stored packet.
        /// </summary>
        private byte[] codes;
        private System.Collections.Generic.Dictionary<byte, object>[] parameters;

        /// <summary>
        /// Pairs one stored packet's code with its parameter dictionary, read-only.
        /// </summary>
        public class EventData
        {
            public byte Code { get; private set; }
            public System.Collections.Generic.Dictionary<byte, object> Parameters { get; private set; }

            internal EventData(byte code, System.Collections.Generic.Dictionary<byte, object> parameters)
            {
                this.Code = code;
                this.Parameters = parameters;
            }
        }

        public override byte Code { get { return 0; } }
        [PacketParameter(Code = (byte)ParameterCode_Codes)]
        public byte[] Codes
        {
            get
            {
                return codes;
            }
            set
            {
                codes = value;
            }
        }
        [PacketParameter(Code = (byte)ParameterCode_Collection)]
        public System.Collections.Generic.Dictionary<byte, object>[] Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }

        public PacketCollection() : base() { }

        public PacketCollection(System.Collections.Generic.Dictionary<byte, object> parameters) : base(parameters) { }

        /// <summary>
        /// Replaces both arrays with new ones sized to packets. A null array or null element
        /// throws, and the exception is caught and recorded here.
        /// </summary>
        public void StorePackets(PacketBase[] packets)
        {
            try
            {
                this.Codes = new byte[packets.Length];
                this.Parameters = new System.Collections.Generic.Dictionary<byte, object>[packets.Length];

                for (var i = 0; i < packets.Length; ++i)
                {
                    this.Codes[i] = packets[i].Code;
                    this.Parameters[i] = packets[i].GetPacket();
                }
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(e.ToString());
            }
        }

        /// <summary>
        /// Returns null when either array is null. Mismatched lengths record an error, but the loop
        /// still runs to Codes.Length. With 3 codes and 2 dictionaries, the third access throws,
        /// and an array with a null last slot is returned.
        /// </summary>
        public EventData[] GetEventDataArray()
        {
            EventData[] result = null;

            try
            {
                if (this.Codes.Length != this.Parameters.Length)
                {
                    this.SetErrorMessage("PacketCollection is not consistent");
                }
                result = new EventData[this.Codes.Length];
                for (var i = 0; i < this.Codes.Length; ++i)
                {
                    result[i] = new EventData(this.Codes[i], this.Parameters[i]);
                }
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(e.ToString());
            }
            return result;
        }

    }
}
