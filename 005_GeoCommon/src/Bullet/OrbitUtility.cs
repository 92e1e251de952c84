/*
 * Computes a bullet's hit capsule as two 3D endpoints at a given elapsed time. The bullet moves in
 * a straight line along its local z axis. That line is then tilted by a pitch angle, turned by the
 * mover's Y rotation, raised by half the height and offset by the mover's position. One path takes
 * speed and lifetime in seconds. The other takes milliseconds and looks up speed and motion length
 * from a range table built by GetNormalMaster. Results are null when the elapsed time is out of
 * range or the range id is unknown.
 */
using Geo.Common.Packet;

namespace Geo.Common.Bullet
{
    /// <summary>
    ///  弾種をオーブに見立てた判定形状と、その移動経路を算出する仕組み
    /// </summary>
    public class OrbitUtility
    {
        /// <summary>
        /// One server frame is 100 ms. The seconds constant below must stay equal to this divided
        /// by 1000.
        /// </summary>
        public const float ServetMsecPerFrame = 100f;
        public const float ServetSecPerFrame = 0.1f;

        /// <summary>
        /// Returns only the rear endpoint (apex1) of the capsule. It returns null when the elapsed
        /// time lies outside 0 to the lifetime.
        /// </summary>
        public static float[] CalculateOrbit(int _ballistic_id, float _life_time_sec,
            float _speed, float _elapsed_sec,
            MoveEvent _move_data,
            int _height,
            float _elevation_degree)
        {
            float[] apex1, apex2;
            OrbitUtility.CalculateCapsule(_ballistic_id, _life_time_sec,
                _speed, _elapsed_sec, _move_data,
                _height, _elevation_degree,
                out apex1, out apex2);

            return apex1;
        }

        /// <summary>
        /// Returns the rear endpoint for a table-driven bullet. It returns null when the range id
        /// is not 1 to 5 or the elapsed time exceeds the motion length.
        /// </summary>
        public static float[] CalculateOrbit(int _range_id, int _ballistic_effect_id, float _elapsed_msec,
            MoveEvent _move_data,
            int _height,
            float _gun_rotate_degree)
        {
            float[] apex1, apex2;
            OrbitUtility.calculate_capsule(_range_id, _ballistic_effect_id, _elapsed_msec,
                _move_data,
                _height, _gun_rotate_degree,
                out apex1, out apex2);

            return apex1;
        }

        public static float[] CalculateOrbit(int _range_id, int _ballistic_effect_id, float _elapsed_msec,
            MoveEvent _move_data,
            int _height)
        {
            // A pitch of 0 keeps the capsule level, so y is only the half height plus the mover's
            // y.
            return OrbitUtility.CalculateOrbit(_range_id, _ballistic_effect_id, _elapsed_msec, _move_data, _height, 0f);
        }

        public static void CalculateCapsule(int _ballistic_id, float _life_time_sec,
            float _speed, float _elapsed_sec,
            MoveEvent _move_data,
            int _height,
            float _elevation_degree,
            out float[] _apex1, out float[] _apex2)
        {
            _apex1 = null;
            _apex2 = null;

            // Both ends of the range are inclusive, so exactly 0 and exactly the lifetime still
            // yield a capsule. On rejection both outs stay null.
            if (_elapsed_sec < 0f || _elapsed_sec > _life_time_sec) return;

            float body_z_1, body_z_2;

            OrbitUtility.body_move_straight_trajectory(_speed, _elapsed_sec, out body_z_1, out body_z_2);

            OrbitUtility.world_move(body_z_1, body_z_2, _move_data,
                _height, _elevation_degree,
                out _apex1, out _apex2);
        }

        private static void calculate_capsule(int _range_id, int _ballistic_effect_id, float _elapsed_msec,
            MoveEvent _move_data,
            int _height,
            float _gun_rotate_degree,
            out float[] _apex1, out float[] _apex2)
        {
            _apex1 = null;
            _apex2 = null;

            NormalBulletCapsuleMaster ncm = GetNormalMaster(_range_id);
            if (null == ncm) return;

            // The limit is the motion length in frames times 100 ms. For example, range 1 gives
            // 300 / 100 = 3 frames, so the limit is 300 ms.
            if (_elapsed_msec < 0f || _elapsed_msec > ncm.MotionLength * ServetMsecPerFrame) return;

            float body_z_1, body_z_2;

            OrbitUtility.body_move_straight_trajectory_by_msec(ncm, _range_id, _elapsed_msec,
                out body_z_1, out body_z_2);

            OrbitUtility.world_move(body_z_1, body_z_2, _move_data,
                _height, _gun_rotate_degree,
                out _apex1, out _apex2);
        }

        /// <summary>
        /// Builds a new master on every call from a fixed table of ids 1 to 5. Any other id gives
        /// null. Length is in ms and becomes a frame count, and speed is per 100 ms; for example,
        /// range 2 passes 400 / 100 = 4 and 1.75 * 100 = 175.
        /// </summary>
        public static NormalBulletCapsuleMaster GetNormalMaster(int _range_id)
        {
            int length;
            float speed;
            switch (_range_id)
            {
                case 1:
                    length = 300;
                    speed = 1f;
                    break;
                case 2:
                    length = 400;
                    speed = 1.75f;
                    break;
                case 3:
                    length = 400;
                    speed = 2.5f;
                    break;
                case 4:
                    length = 400;
                    speed = 3.3f;
                    break;
                case 5:
                    length = 500;
                    speed = 3.3f;
                    break;
                default: return null;
            }

            NormalBulletCapsuleMaster normal_master =
                new NormalBulletCapsuleMaster(
                    (int)(length / ServetMsecPerFrame),
                    speed * ServetMsecPerFrame,
                        0f, 10f);
            return normal_master;
        }

        /// <summary>
        /// The rear end is the distance covered so far, and the front end adds a fixed length of
        /// 1.1 frames of travel. Example: speed 10 at 0.5 s gives orb_z 1.1, rear 5 and front 6.1.
        /// </summary>
        private static void body_move_straight_trajectory(float _speed, float _elapsed_sec,
            out float _body_z1, out float _body_z2)
        {
            // orb は speed に対し 110% の長さがある。一番後ろの位置を初期位置とする
            float orb_z = _speed * ServetSecPerFrame * 1.1f;

            // 経過時間分 speed で進んだ距離
            float displacement_z = _speed * _elapsed_sec;

            // 進行方向に移動させた結果が orb 後続位置（進行方向後ろ）になる
            float traj1_z = +displacement_z;

            // 進行方向に移動させた結果が orb 先頭位置（進行方向前）になる
            float traj2_z = +displacement_z + orb_z;

            _body_z1 = traj1_z;
            _body_z2 = traj2_z;
        }

        private static void body_move_straight_trajectory_by_msec(
            NormalBulletCapsuleMaster _normal_master, int _range_id, float _elapsed_msec,
            out float _body_z1, out float _body_z2)
        {
            // orb は speed に対し 110% の長さがある。一番後ろの位置を初期位置とする
            float orb_z_1 = _normal_master.FirstOffset;
            // The capsule length is 1.1 times the per-frame Speed, and both ends start from
            // FirstOffset.
            float orb_z_2 = _normal_master.FirstOffset + _normal_master.Speed * 1.1f;

            // 経過時間分 speed で進んだ距離
            float displacement_z = _normal_master.Speed * _elapsed_msec / ServetMsecPerFrame;

            // 進行方向に移動させた結果が orb 後続位置（進行方向後ろ）になる
            float traj1_z = orb_z_1 + displacement_z;

            // 進行方向に移動させた結果が orb 先頭位置（進行方向前）になる
            float traj2_z = orb_z_2 + displacement_z;

            _body_z1 = traj1_z;
            _body_z2 = traj2_z;
        }

        /// <summary>
        /// Projects the two local z distances into world space. The pitch splits each distance into
        /// horizontal z and vertical y parts, and the yaw then spreads the horizontal part over x
        /// and z. With a yaw of 0 the bullet travels along +z.
        /// </summary>
        private static void world_move(float _body_z1, float _body_z2,
            MoveEvent _move_data,
            int _height,
            float _gun_rotate_degree,
            out float[] _apex1, out float[] _apex2)
        {
            float cos_y = (float)TriangleFunc.Cos(_move_data.RotationYDegree);
            float sin_y = (float)TriangleFunc.Sin(_move_data.RotationYDegree);

            float cos_x = (float)TriangleFunc.Cos(_gun_rotate_degree);
            // The sine is negated, so an angle whose sine is positive lowers the endpoints as they
            // move forward.
            float sin_x = -(float)TriangleFunc.Sin(_gun_rotate_degree);

            float world_body_z1 = _body_z1 * cos_x;
            float world_body_y1 = _body_z1 * sin_x;
            float world_body_z2 = _body_z2 * cos_x;
            float world_body_y2 = _body_z2 * sin_x;

            // Half the height is added so the capsule starts at mid-height of the mover rather
            // than at its base position.
            _apex1 = new float[] {
                world_body_z1 * sin_y + _move_data.Position[0],
                world_body_y1 + _height / 2f + _move_data.Position[1],
                world_body_z1 * cos_y + _move_data.Position[2]};
            _apex2 = new float[] {
                world_body_z2 * sin_y + _move_data.Position[0],
                world_body_y2 + _height / 2f + _move_data.Position[1],
                world_body_z2 * cos_y + _move_data.Position[2]};
        }
    }
}
