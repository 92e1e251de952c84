using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
	/// <summary>
	///     変更されたバフ効果を表現します
	/// </summary>
	public struct ModifiedBuff
	{
		/// <summary>
		///     変更した効果ID
		/// </summary>
		public readonly int Id;

		/// <summary>
		///     変更の有効時間
		/// </summary>
		public readonly float LifeTime;

		/// <summary>
		///     恒久的に続くか
		/// </summary>
		public readonly bool Permanent;

		/// <summary>
		///     構築
		/// </summary>
		/// <param name="id">バフ効果ID</param>
		/// <param name="lifeTime">効果がつづく時間</param>
		/// <param name="permanent">恒久的なら真</param>
		public ModifiedBuff(int id, float lifeTime, bool permanent = false)
		{
			Id = id;
			LifeTime = lifeTime;
			Permanent = permanent;
		}
	}
}
