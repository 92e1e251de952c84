/*
 * Carries a lookup result back as a response with the LookUpEntity response code. It uses the same
 * envelope shape as LookUpReq: an entity tag under key 0 and the inner packet's dictionary under
 * key 1. CreatePacket<T> builds a fresh T and fills it from that nested dictionary through
 * SetValue.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 変換レスポンス
	/// </summary>
	[PacketAutoSerialize]
	public class LookUpRes : ResponsePacketBase
	{
		#region enum

		/// <summary>
		/// These keys must match what the receiving side's SetValue reads. They use the same
		/// values, 0 and 1, as the request envelope.
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// Entityの種別
			/// </summary>
			EntityType = 0,

			/// <summary>
			/// 本リクエスト用のパラメータ
			/// </summary>
			Parameter = 1,
		}

		#endregion

		#region properties

		//--------------------------------------------------
		/// <summary>
		/// Entityの種別
		/// </summary>
		[PacketParameterAttribute(Code = (byte)ParameterCode.EntityType, IsOptional = false)]
		public LookUpEntityType Entity { get; set; }


		//--------------------------------------------------
		/// <summary>
		/// 本リクエスト用のパラメータ
		/// </summary>
		/// <returns>serializeしたparameter</returns>
		[PacketParameterAttribute(Code = (byte)ParameterCode.Parameter, IsOptional = false), System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Dictionary<byte, object> PacketParameter { get; set; }

		#endregion

		#region constructors

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public LookUpRes()
			: base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_packet">送信したいPacket</param>
		public LookUpRes(LookupEntityPacketBase _packet)
			: base()
		{
			// The inner packet is serialized immediately. Later changes to the inner packet's
			// properties are not reflected in this response.
			this.Entity = _packet.Entity;
			this.PacketParameter = _packet.GetPacket();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_parameters">受信時のパラメータ</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public LookUpRes(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		#endregion

		#region publics

		/// <summary>
		/// 本リクエスト用のパラメータからPacketを生成
		/// </summary>
		/// <returns>生成したPacket</returns>
		public T CreatePacket<T>()
			where T : LookupEntityPacketBase, new()
		{
			T packet = new T();

			packet.SetValue(this.PacketParameter);

			return packet;
		}

		#endregion

		#region Override.ResponsePacketBase

		/// <summary>
		/// Both keys are read with direct indexing. A missing key throws KeyNotFoundException, and
		/// a value of the wrong type throws InvalidCastException.
		/// </summary>
		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			this.Entity = (LookUpEntityType)parameters[(byte)ParameterCode.EntityType];
			this.PacketParameter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.Parameter];
			return true;
		}


		/// <summary>
		/// 送信用Dictionaryの作成
		/// 継承クラスはC#の継承優先順位により、newに差し替える形になる
		/// </summary>
		/// <returns>ゲームサーバーに送るようのDictionary</returns>
		override public Dictionary<byte, object> GetPacket()
		{
			// PacketParameter is written even when it is null, so the receiver's cast of key 1
			// yields null and a later CreatePacket<T> passes null to SetValue.
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			parameters[(byte)ParameterCode.EntityType] = this.Entity;
			parameters[(byte)ParameterCode.Parameter] = this.PacketParameter;

			return parameters;
		}

		/// <summary>
		/// This response code is what separates this envelope from LookUpReq. Apart from this
		/// value, the two classes have identical fields and serialization.
		/// </summary>
		override public ResponseCode PacketCode { get { return ResponseCode.LookUpEntity; } }

		#endregion
	}
}
