using Geo.Common.PacketCode;

namespace Geo.Common.Protocol
{
    /// <summary>
    /// The response codes a request waits for, under the names the client passes them by.
    /// </summary>
    public enum ProtocolItem
    {
        RecoveryRes = ResponseCode.Recovery,
        LinkAidBlockRes = ResponseCode.LinkAidBlock,
    }
}
