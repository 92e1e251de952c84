/*
 * Holds the four numbers of a normal bullet capsule: motion length, speed, acceleration and first
 * offset. The constructor sets all four, and they are only read after that.
 */
using Geo.Common.MasterData;


namespace Geo.Common.Bullet
{
	/// <summary>
	/// 通常弾丸のカプセルマスターデータ
	/// </summary>
	public class NormalBulletCapsuleMaster
	{
		public int MotionLength { get; private set; }
		public float Speed { get; private set; }

		public float Acceleration { get; private set; }

		public float FirstOffset { get; private set; }

		public NormalBulletCapsuleMaster( int _motion_length, float _speed, float _acceleration, float _first_offset ) {
			MotionLength = _motion_length;
			Speed = _speed;

			Acceleration = _acceleration;

			FirstOffset = _first_offset;
		}
	}

}
