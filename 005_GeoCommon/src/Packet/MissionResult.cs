/*
 * Mission outcomes: None at zero, one success, and two failure causes.
 */
namespace Geo.Common.Packet
{
    public enum MissionResult
    {
        None,
        Success,
        Failed_BecauseNoRetryPoint,
        Failed_BecauseTimeup
    }
}
