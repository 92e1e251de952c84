/*
 * Carries a buff notification for one field object as three parallel arrays of buff ids, lifetimes
 * and permanent flags, where index i of each array describes the same buff. The array constructors
 * flatten ModifiedBuff values into those arrays, and ToArray rebuilds ModifiedBuff values from
 * them. GetPacket writes every field into a byte-keyed dictionary. SetValue reads one back,
 * treating the object type and id as optional and the three arrays as required.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// バフ
    /// </summary>
    [PacketAutoSerialize]
    public class BuffEvent : EventPacketBase
    {
        public override EventCode PacketCode
        {
            get { return EventCode.Buff; }
        }

        /// <summary>
        /// バフ対象者。
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.FieldObjectType, IsOptional = true)]
        public byte FieldObjectType { get; set; }

        /// <summary>
        /// 対象者。
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.FieldObjectId, IsOptional = true)]
        public FieldObjectId FieldObjectId { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.BuffId, IsOptional = false)]
        public int[] BuffIds { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.LifeTime, IsOptional = false)]
        public float[] LifeTimes { get; set; }

        [PacketParameter(Code = (byte)ParameterCode.Permanent, IsOptional = false)]
        public bool[] Permanents { get; set; }

        /// <summary>
        /// Key values 0 to 4 follow declaration order and are the dictionary keys used by GetPacket
        /// and SetValue, so reordering members changes the keys.
        /// </summary>
        public enum ParameterCode : byte
        {
            FieldObjectType,
            FieldObjectId,
            BuffId,
            LifeTime,
            Permanent,
        }

        /// <summary>
        /// Shared zero-length result that ToArray returns when BuffIds was never set, so callers
        /// get an empty array rather than null.
        /// </summary>
        public static readonly ModifiedBuff[] Empty = new ModifiedBuff[0];

        public BuffEvent() { }

        public BuffEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {

        }


        /// <summary>
        /// バフ情報。
        /// </summary>
        /// <param name="fieldObjectId">管理Id。</param>
        /// <param name="unit">付与したバフ情報。</param>
        public BuffEvent(FieldObjectId fieldObjectId, ModifiedBuff unit) : this(fieldObjectId, new [] { unit })
        { }
        
        /// <summary>
        /// バフ情報。
        /// </summary>
        /// <param name="_fieldObjectId">管理Id。</param>
        /// <param name="units">付与したバフ情報リスト。</param>
        public BuffEvent(FieldObjectId _fieldObjectId, ModifiedBuff[] units)
        {
            this.FieldObjectId = _fieldObjectId;
            // The type byte is taken from the id itself, so both fields agree when built here.
            this.FieldObjectType = (byte)_fieldObjectId.objectType;

            // All three arrays get the same length, and ToArray relies on that when it reads
            // LifeTimes and Permanents at each index of BuffIds. For two units, each array has
            // length 2 and slot 1 holds the second unit's values.
            BuffIds = new int[units.Length];
            LifeTimes = new float[units.Length];
            Permanents = new bool[units.Length];

            for (var i = 0; i < units.Length; ++i)
            {
                BuffIds[i] = units[i].Id;
                LifeTimes[i] = units[i].LifeTime;
                Permanents[i] = units[i].Permanent;
            }
        }

        /// <summary>
        /// バフ情報を配列に変換。
        /// </summary>
        /// <returns>変換結果。</returns>
        public ModifiedBuff[] ToArray()
        {
            if(null == BuffIds) { return Empty; }

            var retv = new ModifiedBuff[BuffIds.Length];
            for (var i = 0; i < BuffIds.Length; ++i)
            {
                // Reads the same index from each array, so the order of the input units is kept.
                retv[i] = new ModifiedBuff(BuffIds[i], LifeTimes[i], Permanents[i]);
            }

            return retv;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            if (parameters.ContainsKey((byte) ParameterCode.FieldObjectType))
            {
                FieldObjectType = (byte) parameters[(byte) ParameterCode.FieldObjectType];
            }
            if (parameters.ContainsKey((byte) ParameterCode.FieldObjectId))
            {
                FieldObjectId = new FieldObjectId((int) parameters[(byte) ParameterCode.FieldObjectId]);
            }

            // Unlike the two fields above, these keys are read without a ContainsKey check. A
            // dictionary lacking any of them throws KeyNotFoundException, and a value of another
            // type throws InvalidCastException.
            BuffIds = (int[])parameters[(byte)ParameterCode.BuffId];
            LifeTimes = (float[])parameters[(byte)ParameterCode.LifeTime];
            Permanents = (bool[])parameters[(byte)ParameterCode.Permanent];

            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            var _parameters = new Dictionary<byte, object>();
            _parameters[(byte) ParameterCode.FieldObjectType] = this.FieldObjectType;
            // The id is sent as its Value, which SetValue turns back into a FieldObjectId through
            // its int constructor.
            _parameters[(byte)ParameterCode.FieldObjectId] = FieldObjectId.Value;

            _parameters[(byte)ParameterCode.BuffId] = BuffIds;
            _parameters[(byte)ParameterCode.LifeTime] = LifeTimes;
            _parameters[(byte)ParameterCode.Permanent] = Permanents;

            return _parameters;
        }
    }
}
