/*
 * Lets a packet carry a settable RequestResult that reports a request's outcome.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IErrorDispatch
    {
        RequestResult Result { get; set; }
    }
}
