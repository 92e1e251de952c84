/*
 * Answers a game server selection with a settable address string and the server's load as a
 * FeedbackLevel.
 */
using Geo.Common.LoadBalancing;

namespace Geo.Common.Packet
{
    public interface ISelectGameServerResponse
    {
        /// <summary>
        /// Gameサーバはアドレスとポートの組合せ
        /// </summary>
        string Address { get; set; }

        FeedbackLevel LoadLevel { get; set; }


    }
}
