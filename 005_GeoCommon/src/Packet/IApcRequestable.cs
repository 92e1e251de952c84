/*
 * Tells whether a request moves an APC and which APC object it names.
 */
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
    public interface IApcRequestable
    {
        bool IsApcMove { get; }
        FieldObjectId ApcFieldObjectId { get; }
    }
}
