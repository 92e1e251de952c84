/*
 * Carries a party posting's details back as five required values: comment, minimum level,
 * intention, a password-present flag and maximum member count, under codes 0 to 4. It can be
 * filled from an IPartyInfo, from a received dictionary through SetValue, or one property at a
 * time, and GetPacket writes all five codes back out. Its code layout and value types match
 * PartyRegisterReq, so the same dictionary shape fits both.
 */
using System;
using System.Collections.Generic;
using Garnorex.Extensions;
using Garnorex.Photon;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
	/// <summary>
	/// パーティー投稿情報受信パケット
	/// </summary>
	[PacketAutoSerialize]
	public class PartyRegisterInfoRes : PartyPacketBase
	{
		/// <summary>
		/// パラメーターコード列挙
		/// </summary>
		private enum ParameterCode
		{
			/// <summary>
			/// 投稿内容
			/// </summary>
			Comment = 0,

			/// <summary>
			/// 最低レベル
			/// </summary>
			MinLevel = 1,
			
			/// <summary>
			/// パーティー志望種別
			/// </summary>
			Intention = 2,
			/// <summary>
			/// 合言葉(有り/無し)
			/// </summary>
			Password = 3,
			/// <summary>
			/// 最大人数
			/// </summary>
			MaxMemberNum = 4
		}

		/// <summary>
		/// 投稿内容
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.Comment)]
		public String Comment { get; set; }

		/// <summary>
		/// 最低レベル
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.MinLevel)]
		public Int32 MinLevel { get; set; }


		/// <summary>
		/// パーティー志望種別
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.Intention)]
		public Int32 Intention { get; set; }

		/// <summary>
		/// 合言葉(有り/無し)
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.Password)]
		public Boolean Password { get; set; }

		/// <summary>
		/// 最大人数
		/// </summary>
		[PacketParameter(IsOptional = false, Code = (byte) ParameterCode.MaxMemberNum)]
		public Int32 MaxMemberNum { get; set; }
		
		public PartyRegisterInfoRes()
		{
			
		}
		public PartyRegisterInfoRes(IPartyInfo info)
		{
			// A null info returns early, leaving Comment null, the three Int32 values at 0 and
			// Password false.
			if(info == null) return;
			this.Comment = info.Comment;
			this.MinLevel = info.MinimumLevel;
			this.Intention = info.Intention;
			// Password is a Boolean flag for whether a password is set, not the password text.
			this.Password = info.Password;
			this.MaxMemberNum = info.MaxMemberNum;
		}
		/// <summary>
		/// パーティー投稿情報受信パケットを構築します
		/// </summary>
		/// <param name="_parameters"></param>
		public PartyRegisterInfoRes(Dictionary<Byte, Object> _parameters)
			: base(_parameters)
		{
		}
		/// <summary>
		/// パケットの内容をセットします
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns>true:パケットのセット成功/false:セット失敗</returns>
		public override bool SetValue(Dictionary<Byte, Object> parameters)
		{
			// Each of the five codes must be present with a value of the exact property type.
			// Comment may hold null, which the String cast passes through, while a missing key
			// throws KeyNotFoundException.
			this.Comment = (String) parameters[(Byte) ParameterCode.Comment];
			this.MinLevel = (Int32) parameters[(Byte) ParameterCode.MinLevel];
			this.Intention = (Int32) parameters[(Byte) ParameterCode.Intention];
			this.Password = (Boolean) parameters[(Byte) ParameterCode.Password];
			this.MaxMemberNum = (Int32) parameters[(Byte) ParameterCode.MaxMemberNum];
			return true;
		}
		/// <summary>
		/// パケットの内容を辞書型に変換します
		/// </summary>
		/// <returns>辞書型に変換されたパケットデータ</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			// All five codes are written every time, including a null Comment.
			Dictionary<Byte, Object> dir = new Dictionary<Byte, Object>();
			dir[(Byte) ParameterCode.Comment] = Comment;
			dir[(Byte) ParameterCode.MinLevel] = MinLevel;
			dir[(Byte) ParameterCode.Intention] = Intention;
			dir[(Byte) ParameterCode.Password] = Password;
			dir[(Byte) ParameterCode.MaxMemberNum] = MaxMemberNum;
			return dir;
		}
		/// <summary>
		/// パーティ活動コマンドの種類
		/// </summary>
		public override PartyCommandType Command
		{
			// Shares RegisterInfo with PartyRegisterInfoReq.
			get { return PartyCommandType.RegisterInfo; }
		}
	}
}
