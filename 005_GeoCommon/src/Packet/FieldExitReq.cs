/*
 * Carries a field-exit request with a single value, ExitType, which tells whether the player
 * leaves the field or moves to another one. It travels under parameter key 0 in both directions.
 */
using System.Collections.Generic;
using Garnorex.Buffers;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	public class FieldExitReq : RequestPacketBase
	{
		public enum FieldExitType : byte
		{
			/// <summary>
			/// 正常にフィールドを退出
			/// </summary>
			ExitField = 0,
			/// <summary>
			/// 別フィールドへ移動
			/// </summary>
			ChangeField = 1,
		}
		/// <summary>
		/// フィールド退出にかかわる命令種
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=0,IsOptional=false)]
		public FieldExitReq.FieldExitType ExitType { get; set; }

		/// <summary>
		/// Leaves ExitType at its default, ExitField (0).
		/// </summary>
		[Garnorex.Photon.Packet.PacketContainerCtor]
		public FieldExitReq()
		{ }
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_exit_type">退出タイプ</param>
		public FieldExitReq( FieldExitType _exit_type)
		{
			this.ExitType = _exit_type;
		}
		
		public FieldExitReq(Dictionary<byte,object> _parameters)
			: base(_parameters)
		{ }
		
		public override bool SetValue( Dictionary<byte, object> parameters)
		{
			// Key 0 is required, and a dictionary without it throws KeyNotFoundException.
			this.ExitType = (FieldExitReq.FieldExitType)parameters[0];
			return true;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			 Dictionary<byte,object> results = new Dictionary<byte,object>();
			 // Written with an explicit byte key so that it matches the key SetValue reads.
			 results[(byte)0] = this.ExitType;
			 return results;
		}

		public override Geo.Common.PacketCode.RequestCode PacketCode
		{
			get { return Geo.Common.PacketCode.RequestCode.FieldExit; }
		}
	}
}
