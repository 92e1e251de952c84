/*
 * Returns played history for community command PlayedHistory as an array of per-entry parameter
 * dictionaries under key 0. The server builds it from a list of IPlayedElement by calling
 * GetPacket on each entry. The client calls SetValue and then CreatePlayedHistory, which turns
 * each dictionary back into a PlayedElement in the same order. The request for this response uses
 * the same command code.
 */
namespace Geo.Common.Packet
{
	using Garnorex.Photon.Packet;
	using Geo.Common;
	using Geo.Common.GameParameter;
	using Geo.Common.PacketCode;
	using System.ComponentModel;
	using System.Collections.Generic;
	
	// PlayedHistory
	[PacketAutoSerialize]
	public class PlayedHistoryRes : CommunityPacketBase
	{
		private enum ParameterCode : byte
		{
			PlayedHistoryParameter = 0,
		}
		
		[PacketParameter(Code = (byte)ParameterCode.PlayedHistoryParameter, IsOptional = false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Dictionary<byte, object>[] PlayedParameteres
		{
			get;
			set;
		}

		/// <summary>
		/// シリアライズ用のダミーコンストラクタ
		/// アプリケーション側では使用しないでください
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PlayedHistoryRes()
		{
			
		}

		public PlayedHistoryRes(List<IPlayedElement> _history)
		{
			// The array is sized to the list, so an empty list gives a zero-length array, which
			// still serializes.
			PlayedParameteres = new Dictionary<byte, object>[_history.Count];
			for (int i = 0; i < _history.Count; i++)
			{
				PlayedParameteres[i] = _history[i].GetPacket();
			}
		}

		public PlayedHistoryRes(Dictionary<byte, object> _parameters) : base(_parameters)
		{
			
		}

		public IPlayedElement[] CreatePlayedHistory()
		{
			// PlayedParameteres must be set by this constructor path or by SetValue, or .Length
			// throws NullReferenceException. Three dictionaries give three PlayedElement objects
			// at indexes 0 to 2. Every entry comes back as a PlayedElement, whatever
			// IPlayedElement type was sent.
			IPlayedElement[] res = new IPlayedElement[PlayedParameteres.Length];
			for (int i = 0; i < PlayedParameteres.Length; i++)
			{
				res[i] = new PlayedElement(PlayedParameteres[i]);
			}

			return res;
		}
        
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// The stored value's runtime type must be a Dictionary<byte, object> array. An
			// object[] holding dictionaries fails this cast with InvalidCastException.
			PlayedParameteres = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.PlayedHistoryParameter];
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			
			dictionary[(byte)ParameterCode.PlayedHistoryParameter] = PlayedParameteres;
			
			return dictionary;
		}
        
		public override CommunityCommandType Command
		{
			get { return CommunityCommandType.PlayedHistory; }
		}
	}
}
