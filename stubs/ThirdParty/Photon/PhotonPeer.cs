// Stand-in for the Photon client SDK (ExitGames.Client.Photon): the peer that connects to a
// server and sends operations. The game and master servers are not rebuilt, so no address is
// ever contacted: Connect succeeds at once, the next Service reports StatusCode.Connect to the
// listener, OpCustom keeps the operation (see SentOperations) and nothing answers by itself.
// A server answer reaches the client only the way the SDK delivers it, through the listener's
// OnOperationResponse / OnEvent.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		/// <summary>How many sent operations the stand-in keeps (oldest dropped first).</summary>
		private const int kept_operations = 256;

		private static readonly List<SentOperation> sent_operations = new List<SentOperation>();

		private enum PeerState { Disconnected, Connecting, Connected }

		private readonly IPhotonPeerListener listener;
		private readonly Queue<StatusCode> pending_status = new Queue<StatusCode>();
		private PeerState state = PeerState.Disconnected;

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			this.listener = listener;
			TransportProtocol = protocolType;
		}

		public ConnectionProtocol TransportProtocol { get; private set; }

		/// <summary>Milliseconds without an answer before the SDK gives up the connection.</summary>
		public int DisconnectTimeout { get; set; }

		/// <summary>Stand-in only: the operations sent through any peer, oldest first (last 256).</summary>
		public static IReadOnlyList<SentOperation> SentOperations
		{
			get { lock(sent_operations) { return sent_operations.ToArray(); } }
		}

		/// <summary>Stand-in only: forgets the kept operations.</summary>
		public static void ClearSentOperations()
		{
			lock(sent_operations) { sent_operations.Clear(); }
		}

		/// <summary>Starts connecting; the result comes to the listener from the next Service.</summary>
		public bool Connect(string serverAddress, string applicationName)
		{
			if(state != PeerState.Disconnected) return false;
			state = PeerState.Connecting;
			pending_status.Enqueue(StatusCode.Connect);
			return true;
		}

		/// <summary>Ends the connection and reports StatusCode.Disconnect to the listener.</summary>
		public void Disconnect()
		{
			if(state == PeerState.Disconnected) return;
			state = PeerState.Disconnected;
			pending_status.Clear();
			listener.OnStatusChanged(StatusCode.Disconnect);
		}

		/// <summary>Hands what is waiting to the listener.</summary>
		public void Service()
		{
			while(pending_status.Count > 0)
			{
				StatusCode status = pending_status.Dequeue();
				if(status == StatusCode.Connect) state = PeerState.Connected;
				listener.OnStatusChanged(status);
			}
		}

		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId)
		{
			return OpCustom(customOpCode, customOpParameters, sendReliable, channelId, false);
		}

		/// <summary>Sends an operation; false while the peer is not connected.</summary>
		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
		{
			if(state != PeerState.Connected) return false;
			lock(sent_operations)
			{
				if(sent_operations.Count >= kept_operations) sent_operations.RemoveAt(0);
				sent_operations.Add(new SentOperation(customOpCode, customOpParameters, sendReliable, channelId, encrypt));
			}
			return true;
		}
	}

	/// <summary>Stand-in only: one operation a PhotonPeer sent, as a test reads it back.</summary>
	public class SentOperation
	{
		public SentOperation(byte operationCode, Dictionary<byte, object> parameters, bool reliable, byte channelId, bool encrypt)
		{
			OperationCode = operationCode;
			Parameters = parameters;
			Reliable = reliable;
			ChannelId = channelId;
			Encrypt = encrypt;
		}

		public byte OperationCode { get; private set; }
		public Dictionary<byte, object> Parameters { get; private set; }
		public bool Reliable { get; private set; }
		public byte ChannelId { get; private set; }
		public bool Encrypt { get; private set; }
	}
}
