/*
 * Asks to post a party with five required values: comment, minimum level, intention, a
 * password-present flag and maximum member count, under codes 0 to 4. Values travel as a
 * byte-keyed dictionary: GetPacket writes all five codes, SetValue reads them back by the same
 * codes, and Command marks the packet as Register. The layout is identical to
 * PartyRegisterInfoRes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Extensions;
using Garnorex.Photon;
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 投稿要求パケット
	/// </summary>
	[PacketAutoSerialize]
	public class PartyRegisterReq : PartyPacketBase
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
		/// <summary>
		/// パーティ登録要求パケットを構築します
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PartyRegisterReq()
		{
		}

		/// <summary>
		/// パーティ登録要求パケットを構築します
		/// </summary>
		public PartyRegisterReq(String _comment)
		{
			// Only Comment is set here. MinLevel, Intention and MaxMemberNum stay 0 and Password
			// stays false unless they are assigned afterwards, and GetPacket still sends all five.
			// For example, new PartyRegisterReq(text) alone yields codes 1, 2 and 4 as 0 and code
			// 3 as false.
			Comment = _comment;
		}

		/// <summary>
		/// パーティ登録要求パケットを構築します
		/// </summary>
		/// <param name="_parameters"></param>
		public PartyRegisterReq(Dictionary<Byte, Object> _parameters)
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
			// Direct indexing requires all five codes. A missing key throws KeyNotFoundException,
			// and a value boxed as a different type, such as an Int64 under MinLevel, throws
			// InvalidCastException, so the method either returns true or throws.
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
			// A fresh dictionary is returned on each call, so changing it does not touch the
			// packet's properties.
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
			get { return PartyCommandType.Register; }
		}
	}
}
