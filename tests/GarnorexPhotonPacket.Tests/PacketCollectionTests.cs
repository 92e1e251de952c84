/*
 * Checks that PacketCollection packs several packets into one parameter table and reads them back
 * from it, and that a table lacking what the reader needs leaves the collection invalid with an
 * error message.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Xunit;

namespace GarnorexPhotonPacket.Tests
{
    public class PacketCollectionTests
    {
        /// <summary>
        /// A minimal packet of code 7 with a required int under key 0 and an optional string under
        /// key 1; the dictionary constructor rebuilds it from a table.
        /// </summary>
        private class SamplePacket : PacketBase
        {
            public override byte Code { get { return 7; } }
            [PacketParameter(Code = 0)]
            public int Value { get; set; }
            [PacketParameter(Code = 1, IsOptional = true)]
            public string Name { get; set; }

            public SamplePacket() : base() { }
            public SamplePacket(Dictionary<byte, object> parameters) : base(parameters) { }
        }

        [Fact]
        public void Collection_RoundTripsThroughItsTable()
        {
            var collection = new PacketCollection();
            collection.StorePackets(new PacketBase[] { new SamplePacket { Value = 3, Name = "a" }, new SamplePacket { Value = 9 } });

            var read = new PacketCollection(collection.GetPacket());

            Assert.True(read.IsValid, read.GetErrorMessage());
            var events = read.GetEventDataArray();
            Assert.Equal(new byte[] { 7, 7 }, read.Codes);
            var first = new SamplePacket(events[0].Parameters);
            var second = new SamplePacket(events[1].Parameters);
            Assert.Equal(3, first.Value);
            Assert.Equal("a", first.Name);
            Assert.Equal(9, second.Value);
            // The second packet left its optional Name unset, so key 1 is absent from its
            // parameters.
            Assert.False(events[1].Parameters.ContainsKey(1));
        }

        [Fact]
        public void TableWithoutRequiredKey_LeavesPacketInvalidWithMessage()
        {
            // Only key 0 is given, holding a single code 7 and nothing else.
            var read = new PacketCollection(new Dictionary<byte, object> { { 0, new byte[] { 7 } } });

            Assert.False(read.IsValid);
            Assert.NotEqual(string.Empty, read.GetErrorMessage());
        }
    }
}
