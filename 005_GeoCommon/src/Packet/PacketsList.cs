/*
 * Bundles several packets into one message. SetAllParams stores each packet's parameter dictionary
 * in an array under key 9, and GetPacket and SetValue move that array in and out of the wire
 * dictionary. GetPackets<T> rebuilds typed packets by calling T's dictionary constructor on each
 * element.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Garnorex.PacketServices;
using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using Garnorex.Common;
using System.Reflection;

namespace Geo.Common.Packet
{
	[PacketAutoSerialize]
	[Obsolete("使用しないこと")]
	public class PacketsList : PacketBase
	{
		private enum ParameterCode : byte{
			PacketsList =9,
		};
		
		/// <summary>
		/// Reported through Code. It stays 0 unless an event code is given to the constructor or to
		/// a non-empty SetAllParams call.
		/// </summary>
		private byte _code;

		public PacketsList()
		{
			this._code = (byte)0;
		}
		
		public PacketsList(EventCode _evcode)
		{
			this.set_packet_code(_evcode);
		}
		
		public PacketsList (Dictionary<byte, object> _parameters) : base (_parameters)
		{
			
		}
		private void set_packet_code(EventCode _evcode)
		{
			this._code = (byte)_evcode;
		}
		
		public override bool SetValue (Dictionary<byte, object> parameters)
		{
			// Throws if key 9 is absent or its value is not a dictionary array. No element inside
			// the array is checked here.
			AllParams       = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.PacketsList];
			return true;
		}
		
		public override Dictionary<byte, object> GetPacket ()
		{
			var dic = new Dictionary<byte,object>();
			dic[(byte)ParameterCode.PacketsList]       = AllParams;
			return dic;
		}
		
		public override byte Code {
			get {
				return this._code;
			}
		}
		
		/// <summary>
		/// AllParams 所有している全パケットClass内容[Dictionary<bye,object>]
		/// </summary>
		[PacketParameter(Code = (byte)ParameterCode.PacketsList, IsOptional = false)]
		public Dictionary<byte, object>[] AllParams   { get; set; }
		
		/// <summary>
		/// SetAllParams 所有している全パケットClass内容を送信可能なフォーマットのAllParamsへ登録する　IList<PacketBase>
		/// </summary>
		/// <param name='_packets_list'>
		/// _packets_list 所有している全パケットクラス
		/// </param>
		/// <param name='_evcode'>
		/// _evcode リストしているパケットの番号
		/// </param>
		public void SetAllParams(IList<PacketBase> _packets_list,EventCode _evcode)
		{
			// A null or empty list gives an empty array and leaves the packet code unchanged, so
			// after the parameterless constructor Code is still 0.
			if ( (_packets_list == null) || (_packets_list.Count == 0)) 
			{
				this.AllParams = new Dictionary<byte, object>[0];
			}else{
				this.set_packet_code(_evcode);
				this.AllParams = new Dictionary<byte, object>[_packets_list.Count];
				for(int i = 0 ; i < _packets_list.Count ; i++)
				{
					this.AllParams[i] = _packets_list[i].GetPacket();
				}
			}
		}
		
		/// <summary>
		/// GetPackets 送信可能なフォーマットのAllParamsへ登録されたパケットをPacketBase派生のクラスへ変換する　IList<PacketBase>
		/// </summary>
		public List<T> GetPackets<T>()
		{
			List<T> _list = new List<T>();
			if (this.AllParams!=null){
				for (int i=0; i<this.AllParams.Length; i++){
					Type t = typeof(T);
					// T needs a public constructor taking one Dictionary<byte, object>, or the
					// first element throws NotSupportedException. A null or empty AllParams
					// returns an empty list without checking T.
					ConstructorInfo ci = t.GetConstructor(new Type[]{typeof(Dictionary<byte, object>)});

					if (ci == null) {
						throw new NotSupportedException("コンストラクタが定義されていません。");
					}
					
					_list.Add((T)ci.Invoke(new object[]{this.AllParams[i]}));
				}
			}
			
			return _list;
		}
	}
}
