/*
 * Wraps any LookupEntityPacketBase into a request with the LookUpEntity request code. The wrapping
 * constructor copies the inner packet's Entity and stores the inner packet's GetPacket dictionary
 * as a nested parameter. The request's own GetPacket sends both under keys 0 and 1. On the
 * receiving side, SetValue restores them, and Entity tells which concrete type to pass to
 * CreatePacket<T>. CreatePacket<T> then rebuilds that packet through its SetValue.
 */
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 変換リクエスト
	/// </summary>
	[PacketAutoSerialize]
	public class LookUpReq : RequestPacketBase
	{
		#region enum

		/// <summary>
		/// Key 0 holds the entity tag and key 1 holds the nested dictionary of the inner packet.
		/// GetPacket and SetValue must agree on these numbers.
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
		/// <returns>取得するEntity</returns>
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

		//--------------------------------------------------
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public LookUpReq()
			: base()
		{
		}

		//--------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_packet">送信したいPacket</param>
		public LookUpReq(LookupEntityPacketBase _packet)
			: base()
		{
			// The inner packet's state is captured once, here. Property assignments made on
			// _packet after construction do not reach this request, although any arrays it holds
			// are shared by reference.
			this.Entity = _packet.Entity;
			this.PacketParameter = _packet.GetPacket();
		}


		//--------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// サーバ受信側はこちら使う
		/// </summary>
		/// <param name="_parameters">受信時のパラメータ</param>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public LookUpReq(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}

		#endregion

		#region publics

		//--------------------------------------------------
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

		#region Override.RequestPacketBase

		//--------------------------------------------------
		/// <summary>
		/// Dictionary値セット
		/// </summary>
		/// <param name="parameters">受信時のパラメータ</param>
		/// <returns>true: 成功</returns>
		override public bool SetValue(Dictionary<byte, object> parameters)
		{
			// Both keys are required. A missing key throws KeyNotFoundException. A Parameter value
			// that is not a Dictionary<byte, object> throws InvalidCastException. The nested
			// dictionary is stored as is, to be decoded later by CreatePacket<T>.
			this.Entity = (LookUpEntityType)parameters[(byte)ParameterCode.EntityType];
			this.PacketParameter = (Dictionary<byte, object>)parameters[(byte)ParameterCode.Parameter];
			return true;
		}


		//--------------------------------------------------
		/// <summary>
		/// 送信用Dictionaryの作成
		/// 継承クラスはC#の継承優先順位により、newに差し替える形になる
		/// </summary>
		/// <returns>ゲームサーバーに送るようのDictionary</returns>
		override public Dictionary<byte, object> GetPacket()
		{
			// There is no null check in this method. If PacketParameter was never set, for example
			// after the default constructor, key 1 is written with a null value.
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();

			parameters[(byte)ParameterCode.EntityType] = this.Entity;
			parameters[(byte)ParameterCode.Parameter] = this.PacketParameter;

			return parameters;
		}


		//--------------------------------------------------
		/// <summary>
		/// RequestCode確認
		/// </summary>
		/// <value>RequestCode.LookUpEntity</value>
		override public RequestCode PacketCode { get { return RequestCode.LookUpEntity; } }

		#endregion
	}
}
