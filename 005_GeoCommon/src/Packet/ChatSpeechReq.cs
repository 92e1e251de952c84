/*
 * Builds a chat request tagged RequestCode.ChatSpeech, with a chat type, a text and an optional
 * recipient player id. SetValue requires the type and text keys and takes the id only when it is
 * present, while GetPacket always writes all three.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
namespace Geo.Common.Packet {

  [PacketAutoSerialize]
	public class ChatSpeechReq :	RequestPacketBase
	{
    /// <summary>
    /// The key values do not follow declaration order: Text is 10, Id is 11 and Type is 16.
    /// </summary>
    public enum ParameterCode : byte {
    	Type = 16,
    	Text = 10,
    	Id = 11,
    	}

    public override RequestCode PacketCode{ get { return RequestCode.ChatSpeech; } }

    private ChatType mChatType;
    private string mText;
    private int mToPlayerId;

    public override bool SetValue(Dictionary<byte, object> parameters)
    {
    	// A missing Type or Text key throws KeyNotFoundException here, before the optional Id is
    	// checked.
    	ChatType = (ChatType)parameters[(byte)ParameterCode.Type];
    	Text = (string)parameters[(byte)ParameterCode.Text];
    	if (parameters.ContainsKey((byte)ParameterCode.Id)) { ToPlayerId = (int)parameters[(byte)ParameterCode.Id]; }

      return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
    	parameters[(byte)ParameterCode.Type] = ChatType;
    	parameters[(byte)ParameterCode.Text] = Text;
    	// This is written even when no recipient was set, so a default request sends 0 under key
    	// 11.
    	parameters[(byte)ParameterCode.Id] = ToPlayerId;

    	return parameters;
		}

    [PacketParameter(Code = (byte)ParameterCode.Type, IsOptional = false)]
    public ChatType ChatType
    {
    	get { return mChatType; }
    	set { mChatType = value; }
    }
    [PacketParameter(Code = (byte)ParameterCode.Text, IsOptional = false)]
    public string Text
    {
    	get { return mText; }
    	set { mText = value; }
    }
    [PacketParameter(Code = (byte)ParameterCode.Id, IsOptional = true)]
    public int ToPlayerId
    {
    	get { return mToPlayerId; }
    	set { mToPlayerId = value; }
    }

    public ChatSpeechReq() : base() { }
    public ChatSpeechReq(Dictionary<byte, object> _parameters) : base(_parameters) { }
  }
}
