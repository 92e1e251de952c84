/*
 * Carries the login response as a byte-keyed parameter dictionary. GetPacket always writes Result,
 * ResultCode and TutorialCheckPoint under fixed keys, and adds ResultParameter, SuspendingServerId
 * and UserId only when they are non-null. SetValue reads these back and requires only the Result
 * key. ErrorCode folds ResultCode and ResultParameter into one integer, giving HTTP failures their
 * own values offset by 10000.
 */
namespace Geo.Common.Packet
{
    using Garnorex.Photon.Packet;
    using Geo.Common.GameParameter;
    using Geo.Common.PacketCode;
    using System.Collections.Generic;

    [PacketAutoSerialize]
    public class LoginRes : ResponsePacketBase, IErrorDispatch
    {
        public const int LOGIC_ERROR_CODE = 0;
        /// <summary>
        /// HTTP_ERROR_CODE is 10000, the same offset that ErrorCode adds for ResultType.HttpError.
        /// </summary>
        public const int HTTP_ERROR_CODE = 0x2710;
        private Geo.Common.GameParameter.RequestResult result;
        private ResultType resultCode;
        private int? resultParameter;
        private int? suspendingServerId;
        private Geo.Common.GameParameter.TutorialCheckPoint tutorialCheckPoint;
        private string userId;

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            // Key 0x7e (126) is the only required parameter, and a missing key throws here.
            this.Result = (Geo.Common.GameParameter.RequestResult) parameters[0x7e];
            // Each optional key below is read only when present. An absent key leaves the property
            // as it was, so on a new instance ResultCode stays Ok (0) and the nullable fields stay
            // null.
            if (parameters.ContainsKey(0x80))
            {
                this.ResultCode = (ResultType) parameters[0x80];
            }
            if (parameters.ContainsKey(0x81))
            {
                // GetPacket stores a non-null int?, which boxes as a plain int, so this unboxing
                // cast matches what it wrote.
                this.ResultParameter = new int?((int) parameters[0x81]);
            }
            if (parameters.ContainsKey(130))
            {
                this.SuspendingServerId = new int?((int) parameters[130]);
            }
            if (parameters.ContainsKey(0x83))
            {
                this.TutorialCheckPoint = (Geo.Common.GameParameter.TutorialCheckPoint) parameters[0x83];
            }
            if (parameters.ContainsKey(0x84))
            {
                this.UserId = (string) parameters[0x84];
            }
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
            // Result, ResultCode and TutorialCheckPoint are written unconditionally, so a receiver
            // always sees keys 0x80 and 0x83 even though they are marked optional.
            dictionary[0x7e] = this.Result;
            dictionary[0x80] = this.ResultCode;
            // Nullable and reference values are skipped when null, which is what lets SetValue
            // leave them null on the receiving side.
            if (this.ResultParameter != null)
            {
                dictionary[0x81] = this.ResultParameter;
            }
            if (this.SuspendingServerId != null)
            {
                dictionary[130] = this.SuspendingServerId;
            }
            dictionary[0x83] = this.TutorialCheckPoint;
            if (this.UserId != null)
            {
                dictionary[0x84] = this.UserId;
            }
            return dictionary;
        }

        public override ResponseCode PacketCode =>
            ResponseCode.Login;

        [PacketParameter(Code=0x7e, IsOptional=false)]
        public Geo.Common.GameParameter.RequestResult Result
        {
            get => 
                this.result;
            set => 
                this.result = value;
        }

        [PacketParameter(Code=0x80, IsOptional=true)]
        public ResultType ResultCode
        {
            get => 
                this.resultCode;
            set => 
                this.resultCode = value;
        }

        [PacketParameter(Code=0x81, IsOptional=true)]
        public int? ResultParameter
        {
            get => 
                this.resultParameter;
            set => 
                this.resultParameter = value;
        }

        [PacketParameter(Code=130, IsOptional=true)]
        public int? SuspendingServerId
        {
            get => 
                this.suspendingServerId;
            set => 
                this.suspendingServerId = value;
        }

        [PacketParameter(Code=0x83, IsOptional=true)]
        public Geo.Common.GameParameter.TutorialCheckPoint TutorialCheckPoint
        {
            get => 
                this.tutorialCheckPoint;
            set => 
                this.tutorialCheckPoint = value;
        }

        [PacketParameter(Code=0x84, IsOptional=true)]
        public string UserId
        {
            get => 
                this.userId;
            set => 
                this.userId = value;
        }

        public int ErrorCode
        {
            get
            {
                // Any code other than HttpError maps straight to its byte value: Banned gives 8
                // and FatalError gives 255.
                if (this.ResultCode != ResultType.HttpError)
                {
                    return (int) this.ResultCode;
                }
                // For HttpError the result is 10000 plus ResultParameter, or just 10000 when
                // ResultParameter is null. For example, a parameter of 503 yields 10503.
                return (0x2710 + (!(this.ResultParameter != null) ? 0 : this.ResultParameter.Value));
            }
        }

        public LoginRes()
        {
        }

        public LoginRes(Geo.Common.GameParameter.RequestResult result, ResultType code) : this()
        {
            this.Result = result;
            this.ResultCode = code;
        }

        public LoginRes(Dictionary<byte, object> _parameters) : base(_parameters)
        {
        }

        public enum ParameterCode : byte
        {
            Result = 0x7e,
            ErrorCode = 0x7f,
            ResultCode = 0x80,
            ResultParameter = 0x81,
            SuspendingServerId = 130,
            TutorialCheckPoint = 0x83,
            UserId = 0x84
        }

        /// <summary>
        /// The values are not declared in numeric order: FatalError (255) and
        /// RedirectSuspendingServer (254) sit apart from the 0–9 range.
        /// </summary>
        public enum ResultType : byte
        {
            Ok = 0,
            OverlapLogin = 1,
            ServerFull = 2,
            HttpError = 3,
            TokenError = 4,
            DbLoadError = 5,
            DbInsertError = 6,
            ClientActivateError = 7,
            FatalError = 0xff,
            Banned = 8,
            Maintenance = 9,
            RedirectSuspendingServer = 0xfe
        }
    }
}
