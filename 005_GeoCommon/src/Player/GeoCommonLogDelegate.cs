/*
 * Callback that receives one log line as a string.
 */
namespace Geo.Common.Player
{
    public delegate void GeoCommonLogDelegate(string _logstr);
}
