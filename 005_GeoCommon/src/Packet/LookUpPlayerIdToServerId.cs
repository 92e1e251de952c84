/*
 * Lookup packet that maps player IDs to server IDs, with result codes. All three arrays are
 * optional: GetPacket writes only the non-null ones and SetValue assigns only the keys present, so
 * one type can carry just the IDs or the IDs together with their answers. Entity and Resolve,
 * declared in LookupEntityPacketBase, tag it as a forward player-to-server lookup.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
	/// <summary>
	/// IDからサーバーIDに変換するパケット　※拡張は自由に行うこと
	/// </summary>
	[PacketAutoSerialize]
	public class LookUpPlayerIdToServerId : LookupEntityPacketBase
	{

		#region ParameterCode定義

		/// <summary>
		/// Keys for the three optional arrays; both conversion methods test for these exact codes.
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// Id
			/// </summary>
			Ids = 0x00,

			/// <summary>
			/// ServerId
			/// </summary>
			ServerIds = 0x01,

			/// <summary>
			/// Results
			/// </summary>
			Results = 0x02,
		}

		#endregion


		#region 変数定義

		int[] ids;
		/// <summary>ルックアップ対象のプレイヤーID</summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Ids, IsOptional = true)]
		public int[] PlayerIds
		{
			get { return ids; }
			set { ids = value; }
		}

		int[] serverIds;
		[PacketParameterAttribute(Code = (byte)ParameterCode.ServerIds, IsOptional = true)]
		public int[] ServerIds
		{
			get { return serverIds; }
			set { serverIds = value; }
		}

		//成功・ID無し
		ResultCode[] results;
		[PacketParameterAttribute(Code = (byte)ParameterCode.Results, IsOptional = true)]
		public ResultCode[] Results
		{
			get { return results; }
			set { results = value; }
		}
		#endregion


		#region コントラクタ

		/// <summary>
		/// デフォルトのコントラクタ。必須
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public LookUpPlayerIdToServerId()
		{ 
		}

		/// <summary>
		/// A single ID is wrapped in a one-element array, so both constructors end with PlayerIds
		/// set and with ServerIds and Results left null.
		/// </summary>
		public LookUpPlayerIdToServerId(int _playerId)
			: this(new int[] { _playerId })
		{
		}

		public LookUpPlayerIdToServerId(int[] _playerIds)
		{
			this.PlayerIds = _playerIds;
		}

		#endregion


		#region ResultCode列挙子

		/// <summary>
		/// 取得に失敗した時の原因、存在しないとき NoSuch, それ以外
		/// </summary>
		public enum ResultCode : byte
		{
			Success = 0x00,
			NoSuch,
		}

		#endregion


		#region LookupEntityPacketBaseの実装

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			// An absent key leaves the property as it was instead of throwing, which is how
			// omitted optional arrays are read.
			if (parameters.ContainsKey((byte)ParameterCode.Ids))
			{
				this.PlayerIds = (int[])parameters[(byte)ParameterCode.Ids];
			}

			if (parameters.ContainsKey((byte)ParameterCode.ServerIds))
			{
				this.ServerIds = (int[])parameters[(byte)ParameterCode.ServerIds];
			}

			if (parameters.ContainsKey((byte)ParameterCode.Results))
			{
				this.Results = (ResultCode[])parameters[(byte)ParameterCode.Results];
			}


			//問題が無ければtrueを返す No Exception
			return true;
		}

		// Dictionaryに変換したものを返す
		// ※このコードを変更されても動作しません。
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> tmp = new Dictionary<byte, object>();

			// Null arrays are left out entirely rather than sent as null, which matches the key
			// checks in SetValue.
			if ( this.PlayerIds != null )
			{
				tmp[(byte)ParameterCode.Ids] = this.PlayerIds;
			}

			if ( this.ServerIds != null )
			{
				tmp[(byte)ParameterCode.ServerIds] = this.ServerIds;
			}

			if (this.Results != null)
			{
				tmp[(byte)ParameterCode.Results] = this.Results;
			}

			return tmp;
		}

		public override LookUpEntityType Entity
		{
			get { return LookUpEntityType.PlayerIdToServerId; }
		}

		public override LookUpResolveType Resolve
		{
			get { return LookUpResolveType.Forward; }
		}

		#endregion
	}

}
