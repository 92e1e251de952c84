/*
 * Lets an object carry a settable node index that navigation code can store and read back.
 */
namespace Geo.Common.Navigation
{
    public interface INodeIndexable
    {
        int NodeIndex { get; set; }
    }
}
