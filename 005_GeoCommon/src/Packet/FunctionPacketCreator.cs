using System.Collections.Generic;

namespace Geo.Common.Packet
{
	/// <summary>
	/// 機能パケットを作るクラス
	/// </summary>
	public static class FunctionPacketCreator
	{
		/// <summary>
		/// 機能パケットを作成する
		/// </summary>
		/// <typeparam name="T">パケットの種類</typeparam>
		/// <param name="parameter">パケットに渡すパラメーター</param>
		/// <returns>作成したパケット</returns>
		public static T Create<T>(Dictionary<byte, object> parameter) where T : Garnorex.Photon.Packet.PacketBase, new()
		{
			// The instance is made by the parameterless constructor and then filled, so T needs
			// one. The bool from SetValue is ignored, and a failure shows up only as an exception
			// from SetValue.
			T result = new T();
			result.SetValue(parameter);
			return result;
		}
	}
}
