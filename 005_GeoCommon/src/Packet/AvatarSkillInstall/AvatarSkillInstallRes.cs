/*
 * Answers a request to add a skill to an avatar's held-skill list. It carries a result code and,
 * on success, the installed skill id and its level. GetPacket writes all three values, and
 * SetValue reads each one only if present. Missing entries therefore leave the properties
 * unchanged, which on a new instance means Result is Success, the enum's zero value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet.AvatarSkillInstall
{
	/// <summary>
	///     武器所持スキルリストに新しいスキルを追加する応答
	/// </summary>
	[PacketAutoSerialize]
	public class AvatarSkillInstallRes : ResponsePacketBase
	{
		/// <summary>
		///     パケットパラメータコード列挙
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// Wire keys, cast to byte when used as dictionary keys.
			/// </summary>
			Result = 0,

			InstalledSkillId = 1,

			SkillLv = 2
		}

		/// <summary>
		/// Outcome codes; GetPacket writes the enum value itself, and SetValue unboxes it back to
		/// ResultCode.
		/// </summary>
		public enum ResultCode : byte
		{
			Success = 0,

			NoSuchItem = 1,

			NoSuchRecipe = 2,

			NoAvatar = 3,

			PermissionTypeIsNotMatch = 4,

			Error = 5,
			// No answer has been read into the packet: no result code means that, so it is a value
			// of the client's own.
			WAIT_RESPONSE = 6,
		}

		public override ResponseCode PacketCode => ResponseCode.AvaterSkillInstall;

		[PacketParameter((byte) ParameterCode.Result, IsOptional = true)]
		public ResultCode Result { get; set; }

		[PacketParameter((byte) ParameterCode.InstalledSkillId, IsOptional = true)]
		public int ArmsSkillId { get; set; }

		[PacketParameter((byte) ParameterCode.SkillLv, IsOptional = true)]
		public byte SkillLevel { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public AvatarSkillInstallRes()
		{
		}

		public AvatarSkillInstallRes(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// Result-only form, used for failures; the skill id and level stay 0.
		/// </summary>
		public AvatarSkillInstallRes(ResultCode result)
		{
			Result = result;
		}

		/// <summary>
		/// Full form with the installed skill id and its level.
		/// </summary>
		public AvatarSkillInstallRes(ResultCode result, int installedSkillId, byte level)
		{
			Result = result;
			ArmsSkillId = installedSkillId;
			SkillLevel = level;
		}


		/// <summary>
		/// Every key is optional; true is returned whenever no cast throws.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			if (parameters.ContainsKey((byte) ParameterCode.Result))
			{
				Result = (ResultCode) parameters[(byte) ParameterCode.Result];
			}
			if (parameters.ContainsKey((byte) ParameterCode.InstalledSkillId))
			{
				ArmsSkillId = (int) parameters[(byte) ParameterCode.InstalledSkillId];
			}
			if (parameters.ContainsKey((byte) ParameterCode.SkillLv))
			{
				SkillLevel = (byte) parameters[(byte) ParameterCode.SkillLv];
			}
			return true;
		}


		public override Dictionary<byte, object> GetPacket()
		{
			var dictionary = new Dictionary<byte, object>();
			dictionary[(byte) ParameterCode.Result] = Result;
			dictionary[(byte) ParameterCode.InstalledSkillId] = ArmsSkillId;
			dictionary[(byte) ParameterCode.SkillLv] = SkillLevel;
			return dictionary;
		}
	}
}
