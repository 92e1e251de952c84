/*
 * Returns the friend list as an array of byte-keyed dictionaries, one per friend. The IFriend[]
 * constructor converts each friend through FriendStatusPacket.GetPacket, and CreateFriendList
 * rebuilds FriendStatusPacket objects from those dictionaries in the same order. SetValue and
 * GetPacket move that array under the single required key.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Garnorex.Buffers;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public class FriendListRes : CommunityPacketBase
	{
		private enum ParameterCode : int
		{
			FriendParameters = 0,
		};

		/// <summary>
		/// フレンドパラメータ。圧縮展開は出来ないので取得・格納関数を使ってください
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.FriendParameters, IsOptional = false)]
		public Dictionary<byte, object>[] FriendParameters { get; set; }

		[Garnorex.Photon.Packet.PacketContainerCtor]
		public FriendListRes() { }

		/// <summary>
		/// Array length and order are kept; for example, three friends give three dictionaries at
		/// indexes 0 to 2. A null array fails at the Length read.
		/// </summary>
		public FriendListRes( IFriend[] _firends)
		{
			// フレンドリストを組み立てます
			this.FriendParameters = new Dictionary<byte, object>[_firends.Length];
			for (int i = 0; i < _firends.Length; ++i)
			{
				this.FriendParameters[i] = new FriendStatusPacket(_firends[i]).GetPacket();
			}
		}

		public FriendListRes(Dictionary<byte, object> _parameters)
			: base(_parameters) { }

		/// <summary>
		/// IFriendのリストを生成して返します。
		/// </summary>
		/// <returns>フレンドリスト</returns>
		public IFriend[] CreateFriendList()
		{
			// Needs FriendParameters to be set, either by the IFriend[] constructor or by
			// SetValue, because a default-built instance holds null here.
			var res = new IFriend[this.FriendParameters.Length];
			for (int i = 0; i < this.FriendParameters.Length; ++i)
			{
				res[i] = new FriendStatusPacket(this.FriendParameters[i]);
			}
			return res;
		}


		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// The key is required, and a dictionary without it throws KeyNotFoundException.
			this.FriendParameters = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.FriendParameters];
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> results = new Dictionary<byte, object>();
			results[(byte)ParameterCode.FriendParameters] = this.FriendParameters;
			return results;
		}

		public override CommunityCommandType Command
		{
			get { return CommunityCommandType.FriendList; }
		}
	}
}
