using System;

/// <summary>
/// Garnorex.Photon.PacketAutoSerialize.AttributeݒσWFNg
/// </summary>
namespace Geo.Common.Packet
{
    /// <summary>
    /// 鏈PacketAutoSerializeāAzclassڂsourceAuto Serialize R[hɏo
    /// Auto Serialize݂,ECVɃw蓙ꍇFIAttributeɂpsource R[h쐬ȂAttributeݒł\
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PacketAutoSerializeAttribute : Attribute
    {
        #region occasion
        /// <summary>
        /// Auto Serialize݂ݒł\
        /// </summary>
        private PacketAutoSerializeType setting;

        /// <summary>
        /// Auto Serialize݂ݒł\
        /// </summary>
        public PacketAutoSerializeType Setting
        {
            // Setting defaults to Both when the parameterless constructor is used, so an attribute
            // with no argument covers both directions.
            get { return setting; }
            set { setting = value; }
        }
        #endregion

        /// <summary>
        /// @
        /// </summary>
        public PacketAutoSerializeAttribute()
        {
            //@ΏۂBothׁAw͏p
            this.Setting = PacketAutoSerializeType.Both;
        }

        /// <summary>
        /// Crot
        /// </summary>
        /// <param name="setting">s鏈̏ݒ</param>
        public PacketAutoSerializeAttribute(PacketAutoSerializeType setting)
        {
            // This lets the attribute be limited to one processing direction, such as serialize
            // only or deserialize only.
            this.Setting = setting;
        }
    }
}
