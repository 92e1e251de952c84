/*
 * Packs a field identifier into one int: the low 16 bits hold the field set ID and, for instanced
 * fields, the bits from 16 up hold an instance ID. Permanent IDs use the set ID alone, instanced
 * IDs shift the instance number left by 16 and OR in the set ID, and Value 0 is kept as the
 * invalid ID. Equality, hashing and text form all rest on the single Value field.
 */
using System;

namespace Geo.Common
{
    /// <summary>
    /// タイル番号(固定フィールドID)を整理するためのモデル。
    /// </summary>
    public struct FieldId : IEquatable<FieldId>
    {
        /// <summary>
        /// 生成可能なフィールドセットIDの最大値
        /// </summary>
        public const ushort MaxFieldSetId = ushort.MaxValue;

        /// <summary>
        /// インスタンスを表すフラグ値の桁位置(2進数で 0x10000)。
        /// FieldSetId部数と被らないように16ビットシフトする。
        /// </summary>
        public const int InstanceFigure = 0x10;

        /// <summary>
        /// インスタンスIDの最大値
        /// インスタンスIDは正の整数、
        /// 固定フィールドIDのフィールドセットIDに被らない桁の数だけ使える。
        /// </summary>
        public const int MaxInstanceId = int.MaxValue >> (sizeof(int) * 8 - InstanceFigure);

        /// <summary>
        /// 基となるintの値。
        /// </summary>
        public readonly int Value;

        /// <summary>
        /// 不正なフィールドIDだったりするかどうか
        /// </summary>
        public bool Invalid { get { return this == InvalidFieldId; } }

        /// <summary>
        /// 与えた値を元に生成する
        /// こいつは内部用
        /// </summary>
        /// <param name="_id_value"></param>
        internal FieldId(int _id_value)
        {
            Value = _id_value;
        }

        public bool Instanced
        {
            // Any Value of 65536 or more has a nonzero instance part, e.g. 0x30005 from set 5 and
            // instance 3, while permanent IDs stay at or below 65535.
            get { return Value >= ushort.MaxValue + 1; }
        }


        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="_other"></param>
        public FieldId(FieldId _other)
        {
            Value = _other.Value;
        }

        public FieldId Clone()
        {
            return new FieldId(this);
        }

        #region Equality members

        public bool Equals(FieldId _other)
        {
            // Identity depends only on Value, so two IDs built in different ways but holding the
            // same bits compare equal.
            return this.Value.CompareTo(_other.Value) == 0;
        }

        public override bool Equals(object obj)
        {
            // Only a boxed FieldId can be equal; any other type, even an int with the same number,
            // gives false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return Equals((FieldId)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static bool operator ==(FieldId _a, FieldId _b)
        {
            return _a.Equals(_b);
        }

        public static bool operator !=(FieldId _a, FieldId _b)
        {
            return !(_a == _b);
        }
        #endregion

        public bool IsOnField
        {
            // The opposite of Invalid: true for every Value except 0.
            get { return this != InvalidFieldId; }
        }

        /// <summary>
        /// フィールドセットIDを取り出し、ushort型として返す
        /// </summary>
        public ushort FieldSetId { get { return System.Convert.ToUInt16(Value & 0xFFFF); } }

        /// <summary>
        /// 恒久フィールドのIDを作る。
        /// </summary>
        /// <param name="_field_set_id">固定フィールドを識別するのに必要な値</param>
        /// <returns>フィールドを表す値を含んだインスタンス</returns>
        public static FieldId CreatePermanenceFieldId(ushort _field_set_id)
        {
            // Set ID 0 gives Value 0, which equals InvalidFieldId.
            return new FieldId(_field_set_id);
        }

        /// <summary>
        /// インスタンスフィールドのIDを作る。
        /// 
        /// インスタンス識別IDを上位16ビットに置き、
        /// フィールドセットIDと結合させる。
        /// </summary>
        /// <param name="_field_set_id">固定フィールドを識別するのに必要な値</param>
        /// <param name="_instance_id">インスタンスを識別するためにつける正の値、最大値7fff(32767)</param>
        /// <returns>インスタンスIDを含んだ、フィールドを表すインスタンス</returns>
        public static FieldId CreateInstanceFieldId(ushort _field_set_id, short _instance_id)
        {
            // The short is sign-extended before the 16-bit shift. So instance 3 with set 5 gives
            // 0x30005, instance 0 gives the permanent ID, and a negative instance gives a negative
            // Value that Instanced reports as false. The largest positive instance, 32767, equals
            // MaxInstanceId (int.MaxValue >> 16).
            return new FieldId((_instance_id << InstanceFigure) | _field_set_id);
        }

        /// <summary>
        /// フィールドを表す値として不正な値。
        /// </summary>
        public static readonly FieldId InvalidFieldId = new FieldId(0);
    }
}
