using System;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.PacketCode;
namespace Geo.Common.Packet
{

	/// <summary>
	/// Event Host-Client
	/// 
	/// 
	/// </summary>
	[PacketAutoSerialize]
	public class NewsEvent : EventPacketBase,INewMailEvent
	{
		/// <summary>
		/// The numbers are sent on the wire, so existing values must not be renumbered;
		/// ForceDisconnected is deliberately set apart at 255.
		/// </summary>
		public enum NewsType : byte
		{
			/// <summary>
			/// 新着メール
			/// </summary>
			NewMail = 0,

			/// <summary>
			/// 新しく友達が追加
			/// </summary>
			NewFriend = 1,

			/// <summary>
			/// 二重ログインによる強制切断
			/// </summary>
			DualLogin = 2,

			/// <summary>
			/// 強制切断
			/// </summary>
			ForceDisconnected = 255,
			// The same values under the names the client uses.
			MAIL = NewMail,
			FRIEND = NewFriend,
			DUAL_AUTH = DualLogin,
			FORCE_DISCONNECT = ForceDisconnected,
		};
		
		private enum ParameterCode : byte
		{
			/// <summary>
			/// （byte）
			/// 
			/// ニューススタンプの種類　.
			/// </summary>
			NewsType = 0,
			
			/// <summary>
			/// （-）
			/// 
			/// 追加情報　.
			/// </summary>
			OptionParameteres = 1,
		}
		
		public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.News; } }
		
		/// <summary>
		/// ニューススタンプの種類　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.NewsType, IsOptional = false)]
		public NewsType Type
		{
			set;
			get;
		}
		
		/// <summary>
		/// 追加情報　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.OptionParameteres, IsOptional = true)]
		public Dictionary<byte, object> OptionParameteres
		{
			set;
			get;
		}

		/// <summary>
		/// メールの数のオプションパラメータ
		/// </summary>
		public int MailCount{ set; get; }
		
		/// <summary>
		/// フレンドのプレイヤーIdのオプションパラメータ
		/// </summary>
		public int[] FriendPlayerIds{ set; get; }

		/// <summary>
		/// 招待者の名前
		/// </summary>
		public string InviteName{ set; get; }

		/// <summary>
		/// 招待者のID
		/// </summary>
		public int InviteId{ set; get; }

		/// <summary>
		/// 切断理由
		/// </summary>
		public ForceDisconnectReasonType ForceDisconnectReason { set; get; }

		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public NewsEvent()
			: base()
		{
			
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		/// <param name='_parameters'>
		/// パラメータ　.
		/// </param>
		public NewsEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
			// The base constructor has already applied the table through SetValue, so Type and
			// OptionParameteres are filled before this switch runs.
			switch (Type)
			{
				case NewsType.NewMail:
					{
						// The option table is read without a null check, so a NewMail, NewFriend
						// or ForceDisconnected event sent without options throws here.
						MailCount = (int)OptionParameteres[(byte)0];

					}
					break;

				case NewsType.NewFriend:
					{
						FriendPlayerIds = (int[])OptionParameteres[(byte)0];
					}
					break;

				// DualLogin has no case here or in OnBeginGetPacket, so it carries no option data.
				case NewsType.ForceDisconnected:
					{
						ForceDisconnectReason = (ForceDisconnectReasonType)OptionParameteres[(byte)0];
					}
					break;
			}
		}

		/// <summary>
		/// This fills OptionParameteres from the typed properties under key 0 just before sending;
		/// it must run before the table is built.
		/// </summary>
		private void OnBeginGetPacket()
		{
			switch (Type)
			{
				case NewsType.NewMail:
					{
						OptionParameteres = new Dictionary<byte, object>();
						OptionParameteres[0] = MailCount;

					}
					break;

				case NewsType.NewFriend:
					{
						OptionParameteres = new Dictionary<byte, object>();

						OptionParameteres[0] = FriendPlayerIds;
					}
					break;

				case NewsType.ForceDisconnected:
					{
						OptionParameteres = new Dictionary<byte, object>();

						OptionParameteres[0] = ForceDisconnectReason;
					}
					break;
			}
		}
		
		/// <summary>
		/// パラメータを設定　.
		/// </summary>
		/// <param name='parameters'>
		/// 設定するパラメータテーブル　.
		/// </param>
		/// <returns>
		/// true：正しいパラメータの設定　false：パラメーターの指定が異常　.
		/// </returns>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			Type = (NewsType)parameters[(byte)ParameterCode.NewsType];
			if ( parameters.ContainsKey((byte)ParameterCode.OptionParameteres) )
			{
				OptionParameteres = (Dictionary<byte, object>)parameters[(byte)ParameterCode.OptionParameteres];
			}
			
			return true;
		}

		/// <summary>
		/// 送信できるパラメータに変換　.
		/// </summary>
		/// <returns>
		/// 送信できるパラメータ　.
		/// </returns>
		public override Dictionary<byte, object> GetPacket()
		{
			OnBeginGetPacket();

			Dictionary<byte, object> param = new Dictionary<byte, object>();
			
			param[(byte)ParameterCode.NewsType] = Type;
			if ( OptionParameteres != null )
			{
				param[(byte)ParameterCode.OptionParameteres] = OptionParameteres;
			}
			
			return param;
		}
	}
}
