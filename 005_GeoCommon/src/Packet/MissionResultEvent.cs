/*
 * Reports the outcome of a mission from host to client: the result, the time limit, a nested
 * result-parameter table, reward items, a random-reward count and FC. The result parameters live
 * in a MissionResultParameter object and travel as a nested dictionary through the
 * ResultParametersPacket property. Reward items travel as two int arrays built by
 * IRewardDataPacketUtility.CreatePacket, and GetRewardData turns this event back into reward
 * elements through CreateRewardData. SetValue requires all seven keys, and GetPacket always writes
 * all seven.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Geo.Common;
using Geo.Common.PacketCode;
using Geo.Common.Packet.Utility;

namespace Geo.Common.Packet
{
	/// <summary>
	/// Event Host-Client
	/// ミッション結果　.
	/// </summary>
	[PacketAutoSerialize]
	public class MissionResultEvent : EventPacketBase, IRewardDataPacket, IRewardDataCollection
	{
		/// <summary>
		/// Byte keys shared by SetValue and GetPacket; ResultParameters holds a nested dictionary
		/// rather than a flat value.
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// （MissionResult）
			/// 結果　(0=勝利/1=敗北)
			/// </summary>
			ResultofMission = 0,
			
			/// <summary>
			/// （int）
			/// ミッション時間　.
			/// </summary>
			LimitTimeMinute = 1,
			
			/// <summary>
			/// （Dictionary&lt;byte, object&gt;）リザルトのパラメータ
			/// 
			/// MissionResultParameter のセクションを参照してください.
			/// </summary>
			ResultParameters = 2,
			
			/// <summary>
			/// （NamesArray）
			/// 
			/// 入手した報酬アイテムのＩＤパケット列　.
			/// </summary>
			ItemIdPacket = 3,
			
			/// <summary>
			/// （NamesArray）
			/// 
			/// 入手した報酬アイテムの数のパケット列　.
			/// </summary>
			CountPacket = 4,

			/// <summary>
			/// エネミーブレイク報酬以外の報酬の回数
			/// </summary>
			RandomRwardsCount = 5,

			/// <summary>
			/// 入手したFC
			/// </summary>
			Fc = 6,

		}
		
		/// <summary>
		/// Fixed event code that marks a packet as this type.
		/// </summary>
		public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.MissionResult; } }

		/// <summary>
		/// 結果　(0=勝利/1=敗北)　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.ResultofMission)]
		public MissionResult ResultofMission
		{
			set;
			get;
		}

		public bool IsSuccess
		{
			get
			{
				// Only the Success value counts as success; None and any other result give false.
				return MissionResult.Success == ResultofMission;
			}
		}

		/// <summary>
		/// ミッション時間　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.LimitTimeMinute)]
		public int LimitTimeMinute
		{
			set;
			get;
		}

		/// <summary>
		/// The object behind ResultParametersPacket; it is not sent itself, only its dictionary
		/// form is.
		/// </summary>
		public MissionResultParameter ResultParameter
		{
			set;
			get;
		}
		
		/// <summary>
		/// リザルトのパラメータ　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ResultParameters, IsOptional = false)]
		public Dictionary<byte, object> ResultParametersPacket
		{
			// The getter needs ResultParameter to be non-null; the constructors that take a
			// MissionResultParameter store whatever they are given, including null.
			get { return ResultParameter.GetPacket(); }
			set
			{
				// Created on demand so that an incoming nested dictionary can be applied even when
				// no object exists yet.
				if (null == ResultParameter)
				{
					ResultParameter = new MissionResultParameter();
				}
				ResultParameter.SetValue(value);
			}
		}

		/// <summary>
		/// 入手した報酬アイテムのＩＤパケット列　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.ItemIdPacket)]
		public int[] ItemIdPacket
		{
			set;
			get;
		}
		
		/// <summary>
		/// 入手した報酬アイテムの数のパケット列　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.CountPacket)]
		public int[] CountPacket
		{
			set;
			get;
		}

		/// <summary>
		/// エネミーブレイク報酬以外の報酬の回数
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.RandomRwardsCount)]
		public int RandomRwardsCount
		{
			set;
			get;
		}

		/// <summary>
		/// 入手したFC
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code=(byte)ParameterCode.Fc)]
		public int Fc
		{
			set;
			get;
		}

		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public MissionResultEvent()
			: base()
		{
			// Starts as None, so IsSuccess is false until a result is set.
			ResultofMission = MissionResult.None;
			ResultParameter = new MissionResultParameter();
		}
			
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		/// <param name="_parameters">
		/// パラメータ　.
		/// </param>
		public MissionResultEvent(Dictionary<byte, object> _parameters)
			: base(_parameters)
		{
		}
			
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public MissionResultEvent(MissionResult _result, int _limit_time_minute)
			: base()
		{
			ResultofMission = _result;
			LimitTimeMinute = _limit_time_minute;

			ResultParameter = new MissionResultParameter();
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public MissionResultEvent(MissionResult _result, int _limit_time_minute, MissionResultParameter _param)
			: base()
		{
			ResultofMission = _result;
			LimitTimeMinute = _limit_time_minute;
			
			// Stores the given object itself, so later changes to it show up in this event's
			// packet.
			ResultParameter = _param;
		}
		
		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		public MissionResultEvent(MissionResult _result, int _limit_time_minute, MissionResultParameter _param, ReadOnlyCollection<IRewardDataElement> _break_reward, int _random_rewards_count, int _fc)
			: base()
		{
			ResultofMission = _result;
			LimitTimeMinute = _limit_time_minute;
			
			ResultParameter = _param;
			
			// Turns the reward collection into the two parallel arrays, item ids and counts, that
			// are sent.
			IRewardDataPacket reward = IRewardDataPacketUtility.CreatePacket(_break_reward);
			ItemIdPacket = reward.ItemIdPacket;
			CountPacket = reward.CountPacket;
			
			RandomRwardsCount = _random_rewards_count;
			Fc = _fc;
		}

		/// <summary>
		/// Rebuilds reward elements from this event's own ItemIdPacket and CountPacket, the reverse
		/// of the CreatePacket step in the full constructor.
		/// </summary>
		public ReadOnlyCollection<IRewardDataElement> GetRewardData()
		{
			return IRewardDataPacketUtility.CreateRewardData(this);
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
			// Every key is mandatory here; a missing one throws KeyNotFoundException before any
			// later field is read.
			ResultofMission = (MissionResult)parameters[(byte)ParameterCode.ResultofMission];
			LimitTimeMinute = (int)parameters[(byte)ParameterCode.LimitTimeMinute];
			// Assigned through the property setter so the nested dictionary is applied to
			// ResultParameter, creating it if needed.
			ResultParametersPacket = (Dictionary<byte, object>)parameters[(byte)ParameterCode.ResultParameters];
			ItemIdPacket = (int[])parameters[(byte)ParameterCode.ItemIdPacket];
			CountPacket = (int[])parameters[(byte)ParameterCode.CountPacket];
			RandomRwardsCount = (int)parameters[(byte)ParameterCode.RandomRwardsCount];
			Fc = (int)parameters[(byte)ParameterCode.Fc];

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
			Dictionary<byte, object> param = new Dictionary<byte, object>();

			// The enum value itself is stored, not converted to a byte.
			param[(byte)ParameterCode.ResultofMission] = ResultofMission;
			param[(byte)ParameterCode.LimitTimeMinute] = LimitTimeMinute;
			// A fresh nested dictionary produced by ResultParameter.GetPacket.
			param[(byte)ParameterCode.ResultParameters] = ResultParametersPacket;
			// May be null, since only the full constructor fills the reward arrays.
			param[(byte)ParameterCode.ItemIdPacket] = ItemIdPacket;
			param[(byte)ParameterCode.CountPacket] = CountPacket;
			param[(byte)ParameterCode.RandomRwardsCount] = RandomRwardsCount;
			param[(byte)ParameterCode.Fc] = Fc;

			return param;
		}
	}
}
