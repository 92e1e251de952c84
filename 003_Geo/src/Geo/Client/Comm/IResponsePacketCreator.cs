using Garnorex.Photon.Packet;

namespace Geo.Client.Comm
{
	/// <summary>
	/// 送信に対するレスポンスのパケット生成
	/// </summary>
	public interface IResponsePacketCreator
	{
		/// <summary>
		/// サーバーからのレスポンスで受信したパケットのパケットを作成
		/// </summary>
		PacketBase CreateResponsePacket();
	}
}
