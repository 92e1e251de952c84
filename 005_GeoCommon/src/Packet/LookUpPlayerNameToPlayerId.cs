/*
 * Carries a player name and player ID lookup as the payload of a lookup request or response. The
 * constructors that take names set the direction to Forward, and the constructors that take IDs
 * set it to Reverse. GetPacket always writes the direction and adds each non-null array under its
 * own byte key. SetValue reads these keys back from a received dictionary. Results travels the
 * same way, but no constructor sets it.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// プレイヤー名前からプレイヤーID。
	/// </summary>
	[PacketAutoSerialize]
	public class LookUpPlayerNameToPlayerId : LookupEntityPacketBase
	{
		#region enum

		/// <summary>
		/// These byte values are the dictionary keys that GetPacket writes and SetValue reads, so
		/// both ends of the connection must use the same numbers for each field.
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// This is the only key that is required: SetValue reads it with a direct index, while
			/// the other three are checked with ContainsKey first.
			/// </summary>
			ResolveType = 0,

			/// <summary>
			/// プレイヤー名前配列
			/// </summary>
			Names = 1,

			/// <summary>
			/// プレイヤーIDの配列
			/// </summary>
			Ids = 2,

			/// <summary>
			/// 解決結果の配列
			/// </summary>
			Results = 3
		}

		/// <summary>
		/// The codes are byte-backed and are sent as a whole array in the Results property, not as
		/// a single value.
		/// </summary>
		public enum ResultCode : byte
		{
			/// <summary>
			/// 成功
			/// </summary>
			Success,

			/// <summary>
			/// 指定された名前は存在しない。
			/// </summary>
			NoSuch,

			/// <summary>
			/// ループバック?
			/// </summary>
			LoopBack,
		};

		#endregion

		#region properties

		//--------------------------------------------------
		[PacketParameterAttribute(Code = (byte)ParameterCode.ResolveType, IsOptional = false)]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public LookUpResolveType resolve { get; set; }


		//--------------------------------------------------
		/// <summary>
		/// プレイヤー名前の配列
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Names, IsOptional = true)]
		public string[] Names { get; set; }


		//--------------------------------------------------
		/// <summary>
		/// プレイヤーIDの配列
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Ids, IsOptional = true)]
		public int[] Ids { get; set; }


		//--------------------------------------------------
		/// <summary>
		/// 解決結果の配列
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Results, IsOptional = true)]
		public ResultCode[] Results { get; set; }

		#endregion

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public LookUpPlayerNameToPlayerId()
			: base()
		{
		}


		/// <summary>
		/// iOS用のパケット作成
		/// </summary>
		/// <param name="_playerName">プレイヤー名前</param>
		public LookUpPlayerNameToPlayerId(string _playerName)
			: this(new string[] { _playerName })
		{
		}


		/// <summary>
		/// コンストラクタ
		/// プレイヤー名前からIDに変換する。
		/// </summary>
		/// <param name="_playerName">プレイヤー名前</param>
		public LookUpPlayerNameToPlayerId(string[] _playerName)
			: base()
		{
			// The array reference is stored as given and is not copied. The single-name
			// constructor wraps its name in a one-element array before it reaches this point. A
			// null array is allowed here, and GetPacket then leaves the Names key out.
			Names = _playerName;
			// Forward marks the name-to-ID direction, and the Resolve property reports it
			// unchanged.
			resolve = LookUpResolveType.Forward;
		}


		/// <summary>
		/// iOS用のパケット作成
		/// </summary>
		/// <param name="_playerId">プレイヤーID</param>
		public LookUpPlayerNameToPlayerId(int _playerId)
			: this(new int[] { _playerId })
		{
		}


		/// <summary>
		/// コンストラクタ
		/// プレイヤーIDから名前に変換する。
		/// </summary>
		/// <param name="_playerIds">プレイヤーID</param>
		public LookUpPlayerNameToPlayerId(int[] _playerIds)
			: base()
		{
			// The array is stored by reference. The single-ID constructor passes a one-element
			// array, for example new int[] { 42 }.
			Ids = _playerIds;
			// Reverse marks the ID-to-name direction. Names stays null, so GetPacket writes only
			// the ResolveType and Ids keys.
			resolve = LookUpResolveType.Reverse;
		}

		//--------------------------------------------------
		#region Override.LookupEntityPacketBase

		/// <summary>
		/// 受信したパラメータからPacketを作成する。
		/// </summary>
		/// <param name="parameters">受信したパラメータ</param>
		/// <returns>true: 成功 false: 失敗</returns>
		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			// If the ResolveType key is missing, the Dictionary indexer throws
			// KeyNotFoundException. A stored value of the wrong type throws InvalidCastException.
			// An absent optional key leaves its property untouched, which is null on a freshly
			// constructed instance. The method returns true in every case that does not throw.
			resolve = (LookUpResolveType)parameters[(byte)ParameterCode.ResolveType];	// 必須
			if (parameters.ContainsKey((byte)ParameterCode.Names)) {
				Names = (string[])parameters[(byte)ParameterCode.Names];
			}
			if( parameters.ContainsKey((byte)ParameterCode.Ids))
			{
				Ids = (int[])parameters[(byte)ParameterCode.Ids];
			}
			if (parameters.ContainsKey((byte)ParameterCode.Results)) {
				Results = (ResultCode[])parameters[(byte)ParameterCode.Results];
			}
			return true;
		}


		//--------------------------------------------------
		/// <summary>
		/// Packetの中身を作成
		/// </summary>
		/// <returns>作成したDictionary。共通プロパティはBaseに任せる</returns>
		override public Dictionary<byte, object> GetPacket()
		{
			// Each call builds a new dictionary. The arrays placed in it are the same references
			// as the properties, not copies.
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			parameters[(byte)ParameterCode.ResolveType] = this.resolve;

			// A null array is left out instead of being written as null. For example, a packet
			// built from ID 42 yields exactly two keys: ResolveType (0) and Ids (2).
			if (Names != null) {
				parameters[(byte)ParameterCode.Names] = Names;
			}
			if( Ids != null )
			{
				parameters[(byte)ParameterCode.Ids] = Ids;
			}
			if (Results != null) {
				parameters[(byte)ParameterCode.Results] = Results;
			}		
			return parameters;
		}


		//--------------------------------------------------
		/// <summary>
		/// Entity確認
		/// </summary>
		/// <value>Entityの種別</value>
		override public LookUpEntityType Entity
		{
			get
			{
				// This is a fixed tag. LookUpReq and LookUpRes copy it into their Entity field
				// when they wrap this packet.
				return LookUpEntityType.PlayerNameToPlayerId;
			}
		}


		//--------------------------------------------------
		/// <summary>
		/// 解決種別の確認
		/// </summary>
		/// <value>正引きか逆引きか双方向か</value>
		override public LookUpResolveType Resolve
		{
			get
			{
				// The value is whatever a constructor or SetValue last assigned to the resolve
				// property.
				return resolve;
			}
		}

		#endregion
	}
}
