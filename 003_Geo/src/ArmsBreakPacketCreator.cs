/*
 * Supplies a new ArmsBreakEvent packet each time an event packet is requested through
 * IEventPacketCreator.
 */
using Geo.Client.Comm;
using Geo.Common.GameParameter;
using Geo.Common.Packet;

public class ArmsBreakPacketCreator : IEventPacketCreator
{
	//--------------------------------------
	//	public methods
	//--------------------------------------
	public Garnorex.Photon.Packet.PacketBase CreateEventPacket()
	{
		return new ArmsBreakEvent();
	}
}
