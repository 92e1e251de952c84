using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.PacketCode;

namespace Geo.Common.Packet
{
    /// <summary>
    /// ゲーム始動時に送られるXigncodeクッキー要求リクエスト
    /// </summary>
    [PacketAutoSerialize]
    public class XigncodeReq : RequestPacketBase
    {
        private enum ParameterCode
            : byte
        {
            /// <summary>
            /// Xigncodeクッキー
            /// </summary>
            Cookie,
        }

        #region Property

        /// <summary>
        /// Xigncode9で生成されたバイナリクッキー(Base64)
        /// </summary>
        [PacketParameter( Code = (byte)ParameterCode.Cookie, IsOptional = false )]
        public string Cookie
        {
            get { return cookie; }
            set { cookie = value; }
        }
        private string cookie;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public XigncodeReq()
            : base()
        {
        }

        /// <summary>
        /// Constructor which assigns cookie
        /// </summary>
        /// <param name="_cookie">Xigncode9 cookie</param>
        public XigncodeReq( string _cookie )
            : this()
        {
            // No check is made here; a null cookie would be put into the packet as a null value.
            Cookie = _cookie;
        }

        /// <summary>
        /// Constructor required to auto resolve
        /// </summary>
        /// <param name="_parameters"></param>
        public XigncodeReq( Dictionary<byte, object> _parameters )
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
            // Cookie is a required key, and a missing key throws instead of returning false.
            Cookie = ( string )parameters[ ( byte )ParameterCode.Cookie ];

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
            // The cookie is written even when null, because the key is required on the receiving
            // side.
            _parameters[ ( byte )ParameterCode.Cookie ] = Cookie;

            return _parameters;
        }


        /// <summary>
        /// リクエストのパケットコード
        /// </summary>
        public override RequestCode PacketCode
        {
            get
            {
                return RequestCode.Xigncode;
            }
        }
    }
}
