using Garnorex.Photon.Packet;

namespace Geo.Client.Comm
{
	/// <summary>
	/// イベントのパケット生成
	/// </summary>
	public interface IEventPacketCreator
	{
		/// <summary>
		/// イベントで受信したパケットのパケットを作成
		/// </summary>
		PacketBase CreateEventPacket();
	}
}
