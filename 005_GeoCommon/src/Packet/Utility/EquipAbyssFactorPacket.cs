/*
 * Carries a list of abyss-factor entries, each made of an armament form byte and a factor ID, as
 * one array of per-entry parameter dictionaries under a single code. Senders build UnitPacket
 * objects and pass them to SetAbyssFactorPacket, which stores a dictionary snapshot of each one.
 * Receivers get the array through SetValue and turn it back into UnitPacket objects with
 * GetAbyssFactorPacketList or ForEachAbyssFactoryList, both of which create new UnitPacket
 * instances from the stored dictionaries on every call. Neither the outer packet nor UnitPacket
 * has a usable Code: reading that property throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Geo.Common.Packet.Utility
{
    /// <summary>
    /// 装備アビス因子Packetクラス
    /// </summary>
    [PacketAutoSerialize]
    public class EquipAbyssFactorPacket
        : PacketBase
    {
        /// <summary>
        /// Packetパラメータコード
        /// </summary>
        protected enum ParameterCode
            : byte
        {
            /// <summary>
            /// アビス因子リストのPacket
            /// </summary>
            AbyssFactorParameter,

            /// <summary>
            /// Packetパラメータの最大値
            /// </summary>
            MAX_PARAMS_NUM,
        }
        /// <summary>
        /// 装備アビス因子単体パケットクラス
        /// </summary>
        [PacketAutoSerialize]
        public class UnitPacket
            : PacketBase
        {
            /// <summary>
            /// パケットパラメータコード
            /// </summary>
            protected enum ParameterCode
                : byte
        {
            /// <summary>
            /// アーマメントのフォーム
            /// </summary>
            ArmsForm = 0,
            /// <summary>
            /// アビス因子ID
            /// </summary>
            AbyssFactorId,

            /// <summary>
            /// Packetパラメータの最大値
            /// </summary>
            MAX_PARAMS_NUM,
            }
            /// <summary>
            /// アーマメントのフォーム
            /// </summary>
                [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.ArmsForm, IsOptional = false)]
            public byte ArmsForm { get; set; }
            /// <summary>
            /// アビス因子ID
            /// </summary>
                [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.AbyssFactorId, IsOptional = false)]
            public int FactorId { get; set; }

            /// <summary>
            /// デフォルトコンストラクタ
            /// </summary>
            public UnitPacket()
                : base()
            {
            }

            /// <summary>
            /// 内容リゾルバ用コンストラクタ
            /// </summary>
            /// <param name="parameters">Photon ContentResolver から渡された Paramater</param>
            public UnitPacket(Dictionary<byte, object> parameters)
                : base(parameters)
            {
            }

            /// <summary>
            /// パケットパラメータの設定値取得
            /// </summary>
            /// <param name="parameters">抽出後のパラメータ</param>
            /// <returns>設定完了後のパラメータ</returns>
            public override bool SetValue(Dictionary<byte, object> parameters)
            {
                // Both keys are required: a missing key throws KeyNotFoundException, and ArmsForm
                // must be a boxed byte and FactorId a boxed int, or the unboxing throws
                // InvalidCastException.
                ArmsForm = (byte)parameters[(byte)UnitPacket.ParameterCode.ArmsForm];
                FactorId = (int)parameters[(byte)UnitPacket.ParameterCode.AbyssFactorId];

                return true;
            }

            /// <summary>
            /// パケットパラメータの取得
            /// </summary>
            /// <returns>設定後のパケットパラメータ</returns>
            public override Dictionary< byte, object> GetPacket()
            {
                Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
                // Writes a boxed byte under code 0 and a boxed int under code 1, exactly the types
                // SetValue unboxes, so a dictionary produced here decodes back without conversion.
                _parameters[(byte)UnitPacket.ParameterCode.ArmsForm] = ArmsForm;
                _parameters[(byte)UnitPacket.ParameterCode.AbyssFactorId] = FactorId;

                return _parameters;
            }

            /// <summary>
            /// Packetコード
            /// </summary>
            public override byte Code
            {
                // Reading Code always throws, so a unit can only travel as a nested dictionary
                // inside the outer packet, never as a packet of its own.
                get { throw new NotSupportedException(); }
            }
        }

        /// <summary>
        /// アビス因子のリスト
        /// </summary>
                [Garnorex.Photon.Packet.PacketParameter(Code = (byte)ParameterCode.AbyssFactorParameter, IsOptional = false)]
                public Dictionary<byte, object>[] AbyssFactorParameter { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public EquipAbyssFactorPacket()
            : base()
        {
            // Starts with an empty array rather than null, so the list methods and GetPacket work
            // on a fresh instance and yield zero entries.
            AbyssFactorParameter = new Dictionary<byte, object>[0];
        }

        
        /// <summary>
        /// アビス因子リストを返す
        /// </summary>
        /// <returns>アビス因子リスト</returns>
        public UnitPacket[] GetAbyssFactorPacketList()
        {
            int _index = 0;

            // The result has one slot per stored dictionary, and _index follows the foreach
            // position, so output order matches AbyssFactorParameter.
            UnitPacket[] _pakets = new UnitPacket[ this.AbyssFactorParameter.Length ];
            foreach ( var _item in this.AbyssFactorParameter )
            {
                // Creates a new UnitPacket on each call, so repeated calls return distinct
                // objects; writing entries back goes through SetAbyssFactorPacket.
                _pakets[ _index ] = new UnitPacket( _item );
                _index++;
            }

            return _pakets;
        }

        /// <summary>
        /// アビス因子リストを設定する
        /// </summary>
        /// <param name="abyssFactorPaketList">アビス因子リスト</param>
        public void SetAbyssFactorPacket( UnitPacket[] abyssFactorPaketList )
        {
            // Replaces the whole array instead of merging into it; an empty list gives an empty
            // array, and a null argument throws NullReferenceException on Length.
            this.AbyssFactorParameter = new Dictionary<byte, object>[ abyssFactorPaketList.Length ];

            for ( int i = 0; i < abyssFactorPaketList.Length; i++ )
            {
                // Each unit's GetPacket builds a fresh dictionary, so later changes to the
                // UnitPacket objects are not reflected in the stored array.
                this.AbyssFactorParameter[ i ] = abyssFactorPaketList[ i ].GetPacket();
            }
        }

        /// <summary>
        /// アビス因子リソルバ
        /// </summary>
        /// <param name="packet">アビス因子Packet</param>
        public delegate void PacketDelegate( UnitPacket packet );

        /// <summary>
        /// アビス因子リストの各要素を単体パケットにしてデリゲートに渡す
        /// </summary>
        /// <param name="_delegate_method"></param>
        public void ForEachAbyssFactoryList( PacketDelegate _delegate_method )
        {
            // Calls the delegate once per stored entry, in array order, each time with a newly
            // built UnitPacket.
            foreach ( var _item in this.AbyssFactorParameter )
            {
                _delegate_method( new UnitPacket(_item) );
            }

        }

        /// <summary>
        /// 内容リゾルバ用コンストラクタ
        /// </summary>
        /// <param name="parameters">Photon ContentResolver から渡された Paramater</param>
        public EquipAbyssFactorPacket(Dictionary<byte, object> parameters)
                : base(parameters)
            {
            }

        /// <summary>
        /// パケットパラメータの設定値取得
        /// </summary>
        /// <param name="parameters">抽出後のパラメータ</param>
        /// <returns>設定完了後のパラメータ</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // The array is required and replaces the current one outright; the stored object must
            // be a Dictionary<byte, object>[] or the cast throws InvalidCastException.
            this.AbyssFactorParameter = (Dictionary<byte, object>[])parameters[(byte)ParameterCode.AbyssFactorParameter];

            return true;
        }

        /// <summary>
        /// パケットパラメータの取得
        /// </summary>
        /// <returns>設定後のパケットパラメータ</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            // Places the array reference itself in the dictionary, not a copy.
            _parameters[(byte)ParameterCode.AbyssFactorParameter] = AbyssFactorParameter;

            return _parameters;
        }

        /// <summary>
        /// Packetコード
        /// </summary>
        public override byte Code
        {
            get { throw new NotSupportedException(); }
        }
    }
}
