/*
 * One motion event type that implements both the player and the enemy motion interfaces. All
 * sixteen keys are optional and are serialized from the attributed properties. The unattributed
 * wrappers below read and write the same backing values, turning ints and bytes into
 * FieldObjectId, ACTIONS and EnemyAlertLevel and back.
 */
using System.Collections.Generic;
using ActionControl;
using Garnorex.Photon.Packet;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Motion event: an action of a player or of an enemy, sent to the others in the field. Object
    /// ids travel as their int values; a key that is absent leaves its default.
    /// </summary>
    [PacketAutoSerialize]
    public class MotionEvent : EventPacketBase, IPlayerMotionEvent, IEnemyMotionEvent
    {
        /// <summary>
        /// Only OwnerFieldObjectId is numbered, and the rest count up to LoopTime at 15. New
        /// members belong at the end so existing keys stay the same.
        /// </summary>
        private enum ParameterCode : byte
        {
            OwnerFieldObjectId = 0,
            ActionIndex,
            ActionParameter,
            TargetFieldObjectId,
            RotationY,
            ComboCount,
            CurrentPosition,
            CurrentRotationAngleY,
            AbyssFactorId,
            EnemyActionId,
            Destination,
            AlertLevel,
            ActionUniqueId,
            EndRotationAngleY,
            TargetPosition,
            LoopTime,
        }

        public override EventCode PacketCode { get { return EventCode.Motion; } }

        /// <summary>
        /// OwnerFieldObjectId reads and writes this same int, so the two never disagree.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.OwnerFieldObjectId, IsOptional = true)]
        public int OwnerFieldObjectIdPacket { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.ActionIndex, IsOptional = true)]
        public byte ActionIndex { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.ActionParameter, IsOptional = true)]
        public int ActionParameter { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.TargetFieldObjectId, IsOptional = true)]
        public int TargetFieldObjectIdPacket { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.RotationY, IsOptional = true)]
        public float RotationY { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.ComboCount, IsOptional = true)]
        public byte ComboCount { get; set; }
        /// <summary>
        /// A freshly built event leaves this array null, and nothing here checks its length;
        /// Destination and TargetPosition work the same way.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.CurrentPosition, IsOptional = true)]
        public float[] CurrentPosition { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.CurrentRotationAngleY, IsOptional = true)]
        public float CurrentRotationAngleY { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.AbyssFactorId, IsOptional = true)]
        public int AbyssFactorId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.EnemyActionId, IsOptional = true)]
        public EnemyActionID EnemyActionId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.Destination, IsOptional = true)]
        public float[] Destination { get; set; }
        /// <summary>
        /// Backing byte for AlertLevel, which casts it to and from EnemyAlertLevel.
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.AlertLevel, IsOptional = true)]
        public byte AlertLevelPacket { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.ActionUniqueId, IsOptional = true)]
        public short ActionUniqueId { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.EndRotationAngleY, IsOptional = true)]
        public float EndRotationAngleY { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.TargetPosition, IsOptional = true)]
        public float[] TargetPosition { get; set; }
        [PacketParameter(Code = (byte)ParameterCode.LoopTime, IsOptional = true)]
        public float LoopTime { get; set; }

        public FieldObjectId OwnerFieldObjectId
        {
            // Each read builds a new FieldObjectId from the int, and the setter keeps only
            // value.Value.
            get { return new FieldObjectId(this.OwnerFieldObjectIdPacket); }
            set { this.OwnerFieldObjectIdPacket = value.Value; }
        }

        public FieldObjectId TargetFieldObjectId
        {
            get { return new FieldObjectId(this.TargetFieldObjectIdPacket); }
            set { this.TargetFieldObjectIdPacket = value.Value; }
        }

        /// <summary>
        /// The action travels as a byte, so only actions 0 to 255 come through.
        /// </summary>
        public ACTIONS ActionType
        {
            get { return (ACTIONS)this.ActionIndex; }
            // In an unchecked context the cast keeps the low eight bits, so an action value of 300
            // is stored as 44.
            set { this.ActionIndex = (byte)value; }
        }

        public EnemyAlertLevel AlertLevel
        {
            get { return (EnemyAlertLevel)this.AlertLevelPacket; }
            // Uses the same byte narrowing as ActionType, so an alert level above 255 would wrap.
            set { this.AlertLevelPacket = (byte)value; }
        }

        /// <summary>
        /// Builds an empty event to fill in and send; the table constructor below is for received
        /// events.
        /// </summary>
        public MotionEvent() : base() { }

        public MotionEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }
    }
}
