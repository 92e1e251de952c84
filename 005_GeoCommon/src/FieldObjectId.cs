/*
 * Encodes a field object's kind and identity in a single int. Non-player objects keep their base
 * ID in the low 24 bits and their FieldObjectType in the top byte, while players are marked by bit
 * 30 with the player ID in the remaining bits. The static helpers and the instance properties use
 * the same masks, so an ID built by one can be decoded by the other, and Value 0 stands for an
 * invalid object.
 */
using System;

namespace Geo.Common
{
    public struct FieldObjectId
    {
        /// <summary>
        /// The type byte starts at bit 24, so UseObjectTypeMaxValue, 16777215, is the largest base
        /// ID that fits below it.
        /// </summary>
        private const int ObjectTypeShift = 3 * 8;
        private const int PlayerIdShift = sizeof(int) * 8 - 2;
        /// <summary>
        /// Bit 30, 0x40000000, marks a player ID.
        /// </summary>
        private const int PlayerIdBitFlag = 1 << PlayerIdShift;
        public const int UseObjectTypeMaxValue = (1 << ObjectTypeShift) - 1;
        public readonly int Value;

        public FieldObjectType objectType
        {
            // The player flag is tested first because bit 30 lies inside the top byte, where a
            // player's bits would otherwise be read as a type.
            get
            {
                //PLのIDは専用のビットフラグでPLか判定する。
                if (this.isPlayerId) return FieldObjectType.Player;
                else return (FieldObjectType)(byte)(this.Value >> ObjectTypeShift);
            }
        }

        public bool isPlayerId { get { return IsPlayerId(this.Value); } }

        /// <summary>
        /// フィールドオブジェクトIDからプレイヤーIDに変換して返す。
        /// </summary>
        public int toPlayerId
        {
            get
            {
                if (isPlayerId) return Value & ~PlayerIdBitFlag;
                else return InvalidFieldObjectId.Value;
            }
        }

        /// <summary>
        /// 与えた値を元に生成する
        /// こいつは内部用
        /// </summary>
        /// <param name="_id_value"></param>
        internal FieldObjectId(int _id_value)
        {
            Value = _id_value;
        }

        #region Equality members
        public bool Equals(FieldObjectId _other)
        {
            return Value.CompareTo(_other.Value) == 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return Equals((FieldObjectId)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static bool operator ==(FieldObjectId _a, FieldObjectId _b)
        {
            return _a.Equals(_b);
        }

        public static bool operator !=(FieldObjectId _a, FieldObjectId _b)
        {
            return !(_a == _b);
        }
        #endregion

        /// <summary>
        /// フィールドオブジェクトを表す型と、フィールドオブジェクトIDを返す。
        /// </summary>
        /// <param name="_base_id">オブジェクトを形成する元になるベースID</param>
        /// <param name="_object_type">オブジェクトの種類</param>
        /// <returns>オブジェクトの種類とベースIDを結合したID</returns>
        public static FieldObjectId CreateFieldObjectId(int _base_id, FieldObjectType _object_type)
        {
            if (_object_type == FieldObjectType.Player) return CreateFieldObjectIdFromPlayerId(_base_id);
            else
            {
                // Addition rather than OR means a base ID above UseObjectTypeMaxValue would carry
                // into the type byte, so callers must keep it within 0 to 16777215. Base 100 with
                // type 2 gives 2 * 16777216 + 100 = 33554532, and shifting right by 24 gives type
                // 2 back.
                int id = _base_id + ((byte)_object_type << ObjectTypeShift);
                return new FieldObjectId(id);
            }
        }

        /// <summary>
        /// プレイヤーのIDからフィールドオブジェクトIDを作る。
        /// </summary>
        /// <param name="_player_id"></param>
        /// <returns></returns>
        public static FieldObjectId CreateFieldObjectIdFromPlayerId(int _player_id)
        {
            // Player 7 gives 0x40000007, and toPlayerId or ToPlayerId clear the flag to recover 7.
            int id = PlayerIdBitFlag | _player_id;
            return new FieldObjectId(id);
        }

        public static bool IsPlayerId(int fieldObjectId)
        {
            // The mask leaves either 0 or the positive flag value, so the comparison is a plain
            // bit test.
            return 0 < (fieldObjectId & PlayerIdBitFlag);
        }

        /// <summary>
        /// フィールドオブジェクトIDからプレイヤーIDを取り出す。
        /// 取り出せないことがInvalid値で表現される。
        /// </summary>
        /// <param name="fieldObjectId"></param>
        /// <returns></returns>
        public static int ToPlayerId(int fieldObjectId)
        {
            // A non-player ID returns InvalidFieldObjectId.Value, which is 0.
            if (IsPlayerId(fieldObjectId)) return fieldObjectId & ~PlayerIdBitFlag;
            else return InvalidFieldObjectId.Value;
        }

        /// <summary>
        /// フィールドオブジェクトとして不正な値
        /// </summary>
        public static readonly FieldObjectId InvalidFieldObjectId = new FieldObjectId(0);
    }
}
