/*
 * Describes an enemy placed in the field: its pop and master ids, optional buff values, position,
 * Y rotation, group, object id, broken parts, dead flag, action id and field id, under byte keys 0
 * to 10. The parameterless constructor starts with a zero position of three floats, and
 * SetPosition can replace it with a trimmed copy. GetPacket and SetValue move the values to and
 * from the dictionary. SetValue requires five values (pop id, master id, position, rotation and
 * group) and reads the rest only when present. On write, only the buff dictionary and the broken
 * parts are ever left out, and only when null.
 */
using System;
using System.Collections.Generic;

using Geo.Common.Enemy;
using Geo.Common.PacketCode;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet
{
    [PacketAutoSerialize]
    public class EnemyPopEvent : EventPacketBase, IPopObjectPacket
    {
        /// <summary>
        /// PacketSerializerのシリアライズ対象となっているパケットコードが異なる場合エラー
        /// </summary>
        public override EventCode PacketCode
        {
            get
            {
                return EventCode.EnemyPop;
            }
        }
        /// <summary>
        /// These numbers are the keys GetPacket writes and SetValue reads. They must stay distinct,
        /// because a shared number would let one value overwrite another in the dictionary.
        /// </summary>
        private enum ParameterCode : byte
        {
            PopId = 0,
            MasterId = 1,
            BuffDict = 2,
            Position = 3,
            RotationY = 4,
            GroupId = 5,
            ObjectId = 6,
            BrokenPartsIds = 7,
            IsDead = 8,
            ActionUniqueId = 9,
            FieldId = 10,
        }

        private int popId;
        /// <summary>
        /// unity向けパケットクラス作成用テンプレー
        /// パケットフィールドプロパティの指針とする
        /// 本体はバイトパラメーターで通信を行う
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.PopId, IsOptional = false)]
        public int PopId
        {
            get
            {
                return this.popId;
            }

            set
            {
                this.popId = value;
            }
        }

        private int enemyId;
        /// <summary>
        /// unity向けパケットクラス作成用テンプレー
        /// パケットフィールドプロパティの指針とする
        /// 本体はバイトパラメーターで通信を行う
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.MasterId, IsOptional = false)]
        public int MasterId
        {
            get
            {
                return this.enemyId;
            }

            set
            {
                this.enemyId = value;
            }
        }

        /// <summary>
        /// A nested byte-keyed dictionary sent as a single value. Nothing in this class looks
        /// inside it, and a null one is simply not sent.
        /// </summary>
        private Dictionary<byte, object> buffDict;
        [PacketParameter(Code = (byte)ParameterCode.BuffDict, IsOptional = true)]
        public Dictionary<byte, object> BuffDict
        {
            get
            {
                return this.buffDict;
            }

            set
            {
                this.buffDict = value;
            }
        }

        private float[] position;
        /// <summary>
        /// unity向けパケットクラス作成用テンプレー
        /// パケットフィールドプロパティの指針とする
        /// 本体はバイトパラメーターで通信を行う
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.Position, IsOptional = false)]
        public float[] Position
        {
            get
            {
                return this.position;
            }

            set
            {
                this.position = value;
            }
        }

        private float rotationY;
        [PacketParameter(Code = (byte)ParameterCode.RotationY, IsOptional = false)]
        public float RotationY
        {
            get
            {
                return this.rotationY;
            }

            set
            {
                this.rotationY = value;
            }
        }

        private int groupId;
        /// <summary>
        /// unity向けパケットクラス作成用テンプレー
        /// パケットフィールドプロパティの指針とする
        /// 本体はバイトパラメーターで通信を行う
        /// </summary>
        [PacketParameter(Code = (byte)ParameterCode.GroupId, IsOptional = false)]
        public int GroupId
        {
            get
            {
                return this.groupId;
            }

            set
            {
                this.groupId = value;
            }
        }

        /// <summary>
        /// The object id in plain int form; the FieldObjectId property wraps it on each read.
        /// </summary>
        private int objectId;
        [PacketParameter(Code = (byte)ParameterCode.ObjectId, IsOptional = true)]
        public int ObjectId
        {
            get
            {
                return this.objectId;
            }

            set
            {
                this.objectId = value;
            }
        }

        private EnemyPartsId[] brokenPartsIds;
        [PacketParameter(Code = (byte)ParameterCode.BrokenPartsIds, IsOptional = true)]
        public EnemyPartsId[] BrokenPartsIds
        {
            get
            {
                return this.brokenPartsIds;
            }

            set
            {
                this.brokenPartsIds = value;
            }
        }

        private bool isDead;
        [PacketParameter(Code = (byte)ParameterCode.IsDead, IsOptional = true)]
        public bool IsDead
        {
            get
            {
                return this.isDead;
            }
            set
            {
                this.isDead = value;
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

        /// <summary>
        /// Sent as its Int32 Value and rebuilt with new FieldId in SetValue.
        /// </summary>
        private FieldId fieldId;
        [PacketParameter(Code = (byte)ParameterCode.FieldId, IsOptional = true)]
        public FieldId FieldId
        {
            get
            {
                return this.fieldId;
            }
            set
            {
                this.fieldId = value;
            }
        }

        /// <summary>
        /// パケットフィールドデフォルトコンストラクタ
        /// </summary>
        public EnemyPopEvent()
        {
            // 引数なしのデフォルトコンストラクタを必ず作成しておいてください
            this.PopId = 0;
            this.MasterId = 0;
            // Position starts as three zeros, so GetPacket sends an array rather than null when
            // nothing else sets it.
            Position = new float[3];
            this.RotationY = 0;
        }

        /// <summary>
        /// Implementation of the implement to inherit <paramref name="parameters"> constructor of IPacket </paramref>
        /// </summary>
        public EnemyPopEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// Copies the first three elements into a new array, so the packet does not share the
        /// caller's array. A null or shorter input is ignored and the old position stays. For
        /// example, {1, 2, 3, 4} gives {1, 2, 3}, while {1, 2} changes nothing.
        /// </summary>
        public void SetPosition(float[] _position)
        {
            if (_position == null || _position.Length < 3)
            {
                return;
            }
            this.Position = new float[] { _position[0], _position[1], _position[2] };
        }

        public FieldObjectId FieldObjectId
        {
            get
            {
                // Builds a new FieldObjectId from ObjectId on every read. There is no setter, so
                // the id is changed through ObjectId.
                return new FieldObjectId(this.ObjectId);
            }
        }

        /// <summary>
        /// Interface implementation for setting value from Dictionary type dictionary
        /// </summary>
        /// <param name="parameters">First high data</param>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The five required keys are read with the indexer and throw when missing. The
            // optional keys are guarded by ContainsKey and leave the current value when absent.
            this.PopId = (int)parameters[(byte)ParameterCode.PopId];
            this.MasterId = (int)parameters[(byte)ParameterCode.MasterId];
            if (parameters.ContainsKey((byte)ParameterCode.BuffDict))
            {
                this.BuffDict = (Dictionary<byte, object>)parameters[(byte)ParameterCode.BuffDict];
            }
            // The position array is stored as received; unlike SetPosition, this makes no copy and
            // keeps the incoming length.
            this.Position = (float[])parameters[(byte)ParameterCode.Position];

            this.RotationY = (float)parameters[(byte)ParameterCode.RotationY];
            this.GroupId = (int)parameters[(byte)ParameterCode.GroupId];
            if (parameters.ContainsKey((byte)ParameterCode.ObjectId))
            {
                this.ObjectId = (int)parameters[(byte)ParameterCode.ObjectId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.BrokenPartsIds))
            {
                this.BrokenPartsIds = (EnemyPartsId[])parameters[(byte)ParameterCode.BrokenPartsIds];
            }

            if (parameters.ContainsKey((byte)ParameterCode.IsDead))
            {
                this.IsDead = (bool)parameters[(byte)ParameterCode.IsDead];
            }
            if (parameters.ContainsKey((byte)ParameterCode.ActionUniqueId))
            {
                // Unboxed as Int16, matching the short that GetPacket writes.
                this.ActionUniqueId = (Int16)parameters[(byte)ParameterCode.ActionUniqueId];
            }
            if (parameters.ContainsKey((byte)ParameterCode.FieldId))
            {
                // The field id arrives as a boxed Int32 and is wrapped back into a FieldId,
                // matching the FieldId.Value that GetPacket writes.
                this.FieldId = new FieldId((Int32)parameters[(byte)ParameterCode.FieldId]);
            }
            return true;
        }

        /// <summary>
        /// Interface implementation for Dictionary type dictionary object
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            var parameter = new Dictionary<byte, object>();
            parameter[(byte)ParameterCode.PopId] = this.PopId;
            parameter[(byte)ParameterCode.MasterId] = this.MasterId;
            // Only the buff dictionary and the broken parts array are skipped when null. Every
            // other key is always written, so a reader's optional checks find them in packets
            // built here.
            if (this.BuffDict != null)
            {
                parameter[(byte)ParameterCode.BuffDict] = this.BuffDict;
            }
            parameter[(byte)ParameterCode.Position] = this.Position;
            
            parameter[(byte)ParameterCode.RotationY] = this.RotationY;

            parameter[(byte)ParameterCode.GroupId] = this.GroupId;
            // ObjectId, IsDead, ActionUniqueId and FieldId are sent even when they hold defaults
            // such as 0 or false.
            parameter[(byte)ParameterCode.ObjectId] = this.ObjectId;
            if (this.BrokenPartsIds != null)
            {
                parameter[(byte)ParameterCode.BrokenPartsIds] = this.BrokenPartsIds;
            }

            parameter[(byte)ParameterCode.IsDead] = this.IsDead;
            parameter[(byte)ParameterCode.ActionUniqueId] = this.ActionUniqueId;
            parameter[(byte)ParameterCode.FieldId] = this.FieldId.Value;

            return parameter;
        }
    }
}
