/*
 * Describes an enemy dash: a start pose and an end pose, the time for moving and for turning, the
 * enemy action, the alert level and an action id, all as byte-keyed values. The long constructors
 * build it from a transform and a vector, turning positions into float arrays; GetPacket then
 * writes the dictionary and SetValue restores it. Every value is optional on read, because
 * SetValue only overwrites a property whose key is present, so absent keys keep whatever the
 * object already held. On write, the two position arrays and the alert level are left out when
 * null, and every other value is always written.
 */
using System;
using System.Collections.Generic;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class DashStateRequestEvent : EventPacketBase, IEnemyActionEvent
    {
        public override EventCode PacketCode
        {
            get
            {
                return EventCode.DashStateRequest;
            }
        }
        /// <summary>
        /// These are the dictionary keys shared by GetPacket and SetValue. A peer reading with an
        /// old number would not find a renumbered key.
        /// </summary>
        private enum ParameterCode : byte
        {
            EnemyPopId = 0,
            StartPosition = 1,
            ToPosition = 2,
            MoveTimeSec = 3,
            StartRotation = 4,
            ToRotation = 5,
            RotationTimeSec = 6,
            IsDontMoveAndRecalcRot = 7,
            EnemyActionId = 8,
            AlertLevel = 9,
            ActionUniqueId = 10,
        }

        /// <summary>
        /// Held as a FieldObjectId but sent as its Int32 Value, and rebuilt with new FieldObjectId
        /// in SetValue.
        /// </summary>
        private FieldObjectId enemyPopId;
        [PacketParameter(Code = (byte)ParameterCode.EnemyPopId, IsOptional = true)]
        public FieldObjectId OwnerFieldObjectId
        {
            get
            {
                return this.enemyPopId;
            }
            set
            {
                this.enemyPopId = value;
            }
        }

        /// <summary>
        /// The end position as a float array, filled from IVector3.ToFloats in the constructor. It
        /// stays null after the parameterless constructor, and in that case GetPacket omits the
        /// ToPosition key.
        /// </summary>
        private float[] toPosition;
        [PacketParameter(Code = (byte)ParameterCode.ToPosition, IsOptional = true)]
        public float[] Destination
        {
            get
            {
                return this.toPosition;
            }

            set
            {
                this.toPosition = value;
            }
        }

        private float toRotationAngleY;
        [PacketParameter(Code = (byte)ParameterCode.ToRotation, IsOptional = true)]
        public float EndRotationAngleY
        {
            get
            {
                return this.toRotationAngleY;
            }

            set
            {
                this.toRotationAngleY = value;
            }
        }

        /// <summary>
        /// The start position, handled like Destination: a null array is not written.
        /// </summary>
        private float[] startPosition;
        [PacketParameter(Code = (byte)ParameterCode.StartPosition, IsOptional = true)]
        public float[] CurrentPosition
        {
            get
            {
                return this.startPosition;
            }

            set
            {
                this.startPosition = value;
            }
        }

        /// <summary>
        /// Only the Y angle of the start rotation is kept; the constructor takes it from
        /// ITransform.Rotate.Y.
        /// </summary>
        private float startRotationAngleY;
        [PacketParameter(Code = (byte)ParameterCode.StartRotation, IsOptional = true)]
        public float CurrentRotationAngleY
        {
            get
            {
                return this.startRotationAngleY;
            }

            set
            {
                this.startRotationAngleY = value;
            }
        }

        private float moveTimeSec;
        [PacketParameter(Code = (byte)ParameterCode.MoveTimeSec, IsOptional = true)]
        public float MoveTimeSec
        {
            get
            {
                return this.moveTimeSec;
            }

            set
            {
                this.moveTimeSec = value;
            }
        }

        private float turnTimeSec;
        [PacketParameter(Code = (byte)ParameterCode.RotationTimeSec, IsOptional = true)]
        public float RotationTimeSec
        {
            get
            {
                return this.turnTimeSec;
            }

            set
            {
                this.turnTimeSec = value;
            }
        }

        private EnemyActionID enemyActionId;
        [PacketParameter(Code = (byte)ParameterCode.EnemyActionId, IsOptional = true)]
        public EnemyActionID EnemyActionId
        {
            get
            {
                return this.enemyActionId;
            }
            set
            {
                this.enemyActionId = value;
            }
        }

        /// <summary>
        /// Null means no alert level was given. GetPacket then omits the AlertLevel key, and the
        /// AlertLevel property reads the value as zero.
        /// </summary>
        private byte? alertLevel;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [PacketParameter(Code = (byte)ParameterCode.AlertLevel, IsOptional = true)]
        public byte? AlertLevelParameter
        {
            get
            {
                return this.alertLevel;
            }
            set
            {
                this.alertLevel = value;
            }
        }

        private short actionUniqueId;
        [PacketParameter(Code = (byte)ParameterCode.ActionUniqueId, IsOptional = true)]
        public short ActionUniqueId
        {
            get
            {
                return this.actionUniqueId;
            }

            set
            {
                this.actionUniqueId = value;
            }
        }
        public EnemyAlertLevel AlertLevel
        {
            get
            {
                // Converts the raw byte to EnemyAlertLevel and uses 0 when nothing is held. For
                // example, a stored 2 gives (EnemyAlertLevel)2, and null gives (EnemyAlertLevel)0.
                // The property is read-only, so writes go through AlertLevelParameter.
                return (EnemyAlertLevel)(AlertLevelParameter.HasValue ? AlertLevelParameter.Value : (byte)0);
            }
        }

        public DashStateRequestEvent()
        {
            // 引数なしのデフォルトコンストラクタを必ず作成しておいてください
        }

        /// <summary>
        /// Implementation of the implement to inherit <paramref name="parameters"> constructor of IPacket </paramref>
        /// </summary>
        public DashStateRequestEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// リクエストパケット
        /// </summary>
        public DashStateRequestEvent(FieldObjectId objectId, ITransform current
            , IVector3 destination, float endRotationY
            , EnemyActionID actionId, EnemyAlertLevel alertLevel
            , float _move_time_sec, float _turn_time_sec, short actionUniqueId)
            : this(objectId, current, destination, endRotationY, _move_time_sec, _turn_time_sec, actionId, alertLevel, actionUniqueId)
        {

        }

        /// <summary>
        /// Does the actual construction. The other constructor takes the same values with the
        /// action id and alert level ahead of the two durations and forwards them here in this
        /// order, so both signatures must be kept in step. _start and destination must not be null,
        /// since their members are read directly.
        /// </summary>
        public DashStateRequestEvent(FieldObjectId objectId, ITransform _start
            , IVector3 destination, float endRotationY
            , float _move_time_sec, float _turn_time_sec
            , EnemyActionID actionId, EnemyAlertLevel alertLevel, short actionUniqueId)
        {
            this.OwnerFieldObjectId = objectId;

            CurrentPosition = _start.Position.ToFloats();
            CurrentRotationAngleY = _start.Rotate.Y;
            Destination = destination.ToFloats();
            EndRotationAngleY = endRotationY;
            MoveTimeSec = _move_time_sec;
            RotationTimeSec = _turn_time_sec;
            this.EnemyActionId = actionId;

            // The enum is narrowed to a byte and always set to a value here, so packets built by
            // these constructors always send an alert level.
            AlertLevelParameter = (byte)alertLevel;

            ActionUniqueId = actionUniqueId;
        }

        /// <summary>
        /// Interface implementation for setting value from Dictionary type dictionary
        /// </summary>
        /// <param name="parameters">First high data</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Each key is checked before it is read, so a dictionary with only some keys still
            // loads. Properties whose keys are missing keep their current values rather than being
            // reset to defaults.
            if (parameters.ContainsKey((byte)ParameterCode.EnemyPopId))
            {
                // The id arrives as a boxed Int32, the form GetPacket writes, and is wrapped back
                // into a FieldObjectId.
                this.OwnerFieldObjectId = new FieldObjectId((Int32)parameters[(byte)ParameterCode.EnemyPopId]);
            }
            if (parameters.ContainsKey((byte)ParameterCode.ToPosition))
            {
                this.Destination = (float[])parameters[(byte)ParameterCode.ToPosition];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ToRotation))
            {
                this.EndRotationAngleY = (float)parameters[(byte)ParameterCode.ToRotation];
            }

            if (parameters.ContainsKey((byte)ParameterCode.StartPosition))
            {
                this.CurrentPosition = (float[])parameters[(byte)ParameterCode.StartPosition];
            }
            if (parameters.ContainsKey((byte)ParameterCode.StartRotation))
            {
                this.CurrentRotationAngleY = (float)parameters[(byte)ParameterCode.StartRotation];
            }
            if (parameters.ContainsKey((byte)ParameterCode.MoveTimeSec))
            {
                this.MoveTimeSec = (float)parameters[(byte)ParameterCode.MoveTimeSec];
            }
            if (parameters.ContainsKey((byte)ParameterCode.RotationTimeSec))
            {
                this.RotationTimeSec = (float)parameters[(byte)ParameterCode.RotationTimeSec];
            }
            if (parameters.ContainsKey((byte)ParameterCode.EnemyActionId))
            {
                this.EnemyActionId = (EnemyActionID)parameters[(byte)ParameterCode.EnemyActionId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.AlertLevel))
            {
                // Unboxed as a byte, which matches GetPacket: a non-null byte? boxes as a plain
                // byte.
                this.AlertLevelParameter = (byte)parameters[(byte)ParameterCode.AlertLevel];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ActionUniqueId))
            {
                // Unboxed as Int16, matching the short ActionUniqueId that GetPacket writes.
                this.ActionUniqueId = (Int16)parameters[(byte)ParameterCode.ActionUniqueId];
            }
            // Always returns true; a value of the wrong boxed type throws InvalidCastException
            // instead.
            return true;
        }

        /// <summary>
        /// Interface implementation for Dictionary type dictionary object
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameter = new Dictionary<byte, object>();

            // The owner id is always written as its Value, even though its parameter attribute
            // marks it optional.
            parameter[(byte)ParameterCode.EnemyPopId] = this.OwnerFieldObjectId.Value;
            // Null arrays are left out rather than written as null entries, so a reader's SetValue
            // keeps its existing array.
            if (this.Destination != null)
            {
                parameter[(byte)ParameterCode.ToPosition] = this.Destination;
            }
            parameter[(byte)ParameterCode.ToRotation] = this.EndRotationAngleY;

            if (this.CurrentPosition != null)
            {
                parameter[(byte)ParameterCode.StartPosition] = this.CurrentPosition;
            }
            parameter[(byte)ParameterCode.StartRotation] = this.CurrentRotationAngleY;
            parameter[(byte)ParameterCode.MoveTimeSec] = this.MoveTimeSec;
            parameter[(byte)ParameterCode.RotationTimeSec] = this.RotationTimeSec;
            parameter[(byte)ParameterCode.EnemyActionId] = this.EnemyActionId;
            // The AlertLevel key is written only when a level is set; a reader without it reports
            // AlertLevel as its zero value.
            if (this.AlertLevelParameter != null)
            {
                parameter[(byte)ParameterCode.AlertLevel] = this.AlertLevelParameter;
            }
            parameter[(byte)ParameterCode.ActionUniqueId] = this.ActionUniqueId;

            return parameter;
        }
    }
}
