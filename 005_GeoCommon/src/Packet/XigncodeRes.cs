using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;
using System.Collections.Generic;

namespace Geo.Common.Packet
{
    /// <summary>
    /// Xigncodeクッキー要求を受けて、Xigncodeシードを返すレスポンスパケット
    /// </summary>
    [PacketAutoSerialize]
    public class XigncodeRes:ResponsePacketBase
    {
        private enum ParameterCode
            : byte
        {
            /// <summary>
            /// 結果
            /// </summary>
            Result = 0,

            /// <summary>
            /// シード
            /// Xigncode9の停止モニタリング、サーバークッキーの作成に使用する
            /// </summary>
            Seed,
        }

        /// <summary>
        /// Xigncodeクッキー認証処理の結果分類
        /// </summary>
        public enum ResultCode
            : byte
        {
            /// <summary>
            /// 正規のXigncodeクッキーだった時
            /// </summary>
            Success = 0,

            /// <summary>
            /// 不正なXigncodeクッキーだった時(改変されている場合)
            /// </summary>
            IncorrectCookie,

            /// <summary>
            /// 認証処理でサーバー例外が発生した時
            /// </summary>
            UnkownError,
        }

        #region Property

        /// <summary>
        /// 処理結果
        /// </summary>
        [PacketParameter( Code = (byte)ParameterCode.Result, IsOptional = false )]
        public ResultCode Result
        {
            get { return result; }
            set { result = value; }
        }
        private ResultCode result;

        /// <summary>
        /// Xigncode9で処理に必要なシード(Base64)
        /// </summary>
        [PacketParameter( Code = (byte)ParameterCode.Seed, IsOptional = false )]
        public string Seed
        {
            get { return seed; }
            set { seed = value; }
        }
        string seed;
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public XigncodeRes()
            : base()
        {
        }

        /// <summary>
        /// Constructors which assigns result and seed
        /// </summary>
        /// <param name="_result">result code</param>
        /// <param name="_seed">Xigncode9 seed</param>
        public XigncodeRes( ResultCode _result, string _seed )
            : this()
        {
            Result = _result;
            Seed = _seed;
        }

        /// <summary>
        /// Constructor required to auto resolve
        /// </summary>
        /// <param name="_parameters"></param>
        public XigncodeRes( Dictionary<byte, object> _parameters )
            : base( _parameters )
        {
        }

        /// <summary>
        /// Set Value syori
        /// 
        /// Read the return value of "GetPacket"
        /// GarnorexPhotonMMOClient.dll OK return true;
        /// </summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            // Both Result and Seed are required, so a response without a seed throws here even
            // when Result is not Success.
            Result = ( ResultCode )parameters[ ( byte )ParameterCode.Result ];
            Seed = ( string )parameters[ ( byte )ParameterCode.Seed ];

            return true;
        }

        /// <summary>
        /// Get Packate syori
        /// 
        /// passes the packate (Dictionary<byte,object>)
        /// and make parameters.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _parameters = new Dictionary<byte, object>();
            // Result is stored as the ResultCode enum, not a raw byte, so SetValue casts it
            // straight back.
            _parameters[ ( byte )ParameterCode.Result ] = Result;
            // Seed is always written; a null seed goes out as a null value.
            _parameters[ ( byte )ParameterCode.Seed ] = Seed;

            return _parameters;
        }


        /// <summary>
        /// レスポンスのパケットコード
        /// </summary>
        public override ResponseCode PacketCode
        {
            get
            {
                return ResponseCode.Xigncode;
            }
        }
    }
}
