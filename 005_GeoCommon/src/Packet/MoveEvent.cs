/*
 * Carries one field object's position and facing, and serves as both the player and the enemy move
 * event. Unlike the attribute-tagged requests, it overrides SetValue and GetPacket by hand. These
 * map each property to a key of the private enum, and write the object id as its int Value and
 * wrap it back on read.
 */
using System.Collections.Generic;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Move event: one field object's position and facing. The object id travels as its int value;
    /// Position holds x, y, z.
    /// </summary>
    [PacketAutoSerialize]
    public class MoveEvent : EventPacketBase, IPlayerMoveEvent, IEnemyMoveEvent
    {
        /// <summary>
        /// SetValue and GetPacket must both use these same keys. The values count up from 0 in
        /// declaration order.
        /// </summary>
        private enum ParameterCode : byte
        {
            FieldObjectId = 0,
            Position,
            RotationY,
            MuzzleDirection,
            CameraRotationY,
        }

        public override EventCode PacketCode { get { return EventCode.Move; } }

        public FieldObjectId FieldObjectId { get; set; }
        public float[] Position { get; set; }
        /// <summary>
        /// Travels under the RotationY key.
        /// </summary>
        public float RotationYDegree { get; set; }
        public float MuzzleDirection { get; set; }
        public float CameraRotationY { get; set; }

        public MoveEvent()
            : base()
        {
        }

        public MoveEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        public MoveEvent(FieldObjectId _field_object_id, float[] _position, float _rotation_y_degree, float _muzzle_direction, float _camera_rotation_y)
        {
            this.FieldObjectId = _field_object_id;
            this.Position = _position;
            this.RotationYDegree = _rotation_y_degree;
            this.MuzzleDirection = _muzzle_direction;
            this.CameraRotationY = _camera_rotation_y;
        }

        /// <summary>
        /// Every key is required; a missing one leaves the packet invalid.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // A missing key throws KeyNotFoundException, and a value of the wrong boxed type
            // throws InvalidCastException. Both are caught, recorded with SetErrorMessage and
            // returned as false. Properties assigned before the failure keep their new values; for
            // example, a missing Position leaves FieldObjectId already updated.
            try
            {
                // Unboxing needs a boxed int exactly; a boxed long or short throws and so makes
                // the packet invalid.
                this.FieldObjectId = new FieldObjectId((int)parameters[(byte)ParameterCode.FieldObjectId]);
                this.Position = (float[])parameters[(byte)ParameterCode.Position];
                // Likewise needs a boxed float, so a double fails here.
                this.RotationYDegree = (float)parameters[(byte)ParameterCode.RotationY];
                this.MuzzleDirection = (float)parameters[(byte)ParameterCode.MuzzleDirection];
                this.CameraRotationY = (float)parameters[(byte)ParameterCode.CameraRotationY];
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(e.ToString());
                return false;
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var parameters = new Dictionary<byte, object>();
            // Written as int so that the cast in SetValue matches on the receiving side.
            parameters[(byte)ParameterCode.FieldObjectId] = this.FieldObjectId.Value;
            // Stores the array reference itself. Later writes to Position's elements show up in
            // this dictionary.
            parameters[(byte)ParameterCode.Position] = this.Position;
            parameters[(byte)ParameterCode.RotationY] = this.RotationYDegree;
            parameters[(byte)ParameterCode.MuzzleDirection] = this.MuzzleDirection;
            parameters[(byte)ParameterCode.CameraRotationY] = this.CameraRotationY;
            return parameters;
        }
    }
}
