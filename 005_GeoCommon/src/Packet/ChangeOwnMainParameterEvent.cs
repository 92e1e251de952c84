/*
 * Carries a change to one of the local player's main parameters as an event packet. It holds the
 * parameter kind, the value before and after adjustment, and the resulting current and maximum
 * values. GetPacket writes each property into a new byte-keyed dictionary under the codes of the
 * private ParameterCode enum, and SetValue reads the same five keys back, so both depend on that
 * enum. A packet is built empty, from the five values, or from a received dictionary passed to the
 * base constructor.
 */
using Garnorex.Photon.Packet;
using Geo.Common.GameParameter;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    /// <summary>
    /// 自身メインステータス変化
    /// </summary>
    [PacketAutoSerialize]
    public class ChangeOwnMainParameterEvent : EventPacketBase
    {
        #region ParameterCode

        /// <summary>
        /// The members have no explicit values, so they take 0 through 4 in declaration order (Type
        /// is 0, CurrentMax is 4). Reordering or inserting a member changes the keys that both
        /// GetPacket and SetValue use, and a peer built with the old order would read the wrong
        /// fields.
        /// </summary>
        private enum ParameterCode
        {
            Type,
            ReceiveValue,
            ActualValue,
            CurrentValue,
            CurrentMax
        }

        #endregion


        #region variable

        /// <summary>種類</summary>
        private MainParameterType type = MainParameterType.Hp;

        /// <summary>補正前の値</summary>
        private int receiveValue = 0;

        /// <summary>補正後の値</summary>
        private int actualValue = 0;

        /// <summary>現在値</summary>
        private int currentValue = 0;

        /// <summary>現在の最大値</summary>
        private int currentMax = 0;

        #endregion


        #region property

        /// <summary>
        /// Fixed event code for this packet type, independent of any field values.
        /// </summary>
        public override EventCode PacketCode
        {
            get { return EventCode.ChangeOwnMainParameter; }
        }

        /// <summary>種類</summary>
        [PacketParameter(Code = (byte)ParameterCode.Type)]
        public MainParameterType Type
        {
            get { return type; }

            set { type = value; }
        }

        /// <summary>補正前の値</summary>
        [PacketParameter(Code = (byte)ParameterCode.ReceiveValue)]
        public int ReceiveValue
        {
            get { return receiveValue; }

            set { receiveValue = value; }
        }

        /// <summary>補正後の値</summary>
        [PacketParameter(Code = (byte)ParameterCode.ActualValue)]
        public int ActualValue
        {
            get { return actualValue; }

            set { actualValue = value; }
        }

        /// <summary>現在値</summary>
        [PacketParameter(Code = (byte)ParameterCode.CurrentValue)]
        public int CurrentValue
        {
            get { return currentValue; }

            set { currentValue = value; }
        }

        /// <summary>現在の最大値</summary>
        [PacketParameter(Code = (byte)ParameterCode.CurrentMax)]
        public int CurrentMax
        {
            get { return currentMax; }

            set { currentMax = value; }
        }

        #endregion


        #region constructor

        public ChangeOwnMainParameterEvent()
            : base()
        {
        }

        public ChangeOwnMainParameterEvent(Dictionary<byte, object> _parameters)
            : base(_parameters)
        {
        }

        /// <summary>
        /// Assigns through the properties after the parameterless base constructor, so the result
        /// is ready for GetPacket without a dictionary.
        /// </summary>
        public ChangeOwnMainParameterEvent(MainParameterType _type, int _receive_value, int _actual_value, int _current_value, int _current_max)
            : base()
        {
            Type = _type;
            ReceiveValue = _receive_value;
            ActualValue = _actual_value;
            CurrentValue = _current_value;
            CurrentMax = _current_max;
        }

        #endregion


        /// <summary>
        /// パラメータからデータセット
        /// </summary>
        /// <param name="parameters">パラメータ</param>
        /// <returns>成功 true / 失敗 false</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Every key is read by direct indexing, so a dictionary missing any of the five codes
            // throws KeyNotFoundException. A value that cannot be unboxed to the target type
            // throws InvalidCastException. Either way, properties assigned before the failure keep
            // their new values.
            Type = (MainParameterType)parameters[(byte)ParameterCode.Type];
            ReceiveValue = (int)parameters[(byte)ParameterCode.ReceiveValue];
            ActualValue = (int)parameters[(byte)ParameterCode.ActualValue];
            CurrentValue = (int)parameters[(byte)ParameterCode.CurrentValue];
            CurrentMax = (int)parameters[(byte)ParameterCode.CurrentMax];

            // Reaching this point always yields true; failures surface as exceptions, not as
            // false.
            return true;
        }

        /// <summary>パラメータ配列の取得</summary>
        /// <returns>パラメータ配列</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on every call, so changing the returned one does not
            // affect this packet.
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            parameters[(byte)ParameterCode.Type] = Type;
            parameters[(byte)ParameterCode.ReceiveValue] = ReceiveValue;
            parameters[(byte)ParameterCode.ActualValue] = ActualValue;
            parameters[(byte)ParameterCode.CurrentValue] = CurrentValue;
            parameters[(byte)ParameterCode.CurrentMax] = CurrentMax;

            return parameters;
        }
    }
}
