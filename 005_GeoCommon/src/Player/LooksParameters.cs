using Geo.Common.GameParameter;

namespace Geo.Common.Player
{
    /// <summary>
    /// A player's look data that can be changed, for character creation and for keeping what the
    /// server sent.
    /// </summary>
    public class LooksParameters : IPlayerLooks, Geo.Common.Packet.Utility.IPlayerLooksPacket
    {
        /// <summary>
        /// Gender code. The packets carry it as this enum.
        /// </summary>
        public enum SexTypeCode : byte
        {
            nothing = 0,
            Male = 1,
            Female = 2,
            MALE = Male,
            FEMALE = Female,
            Man = Male,
            Woman = Female,
        }

        public string Name { get; set; }
        public SexTypeCode SexType { get; set; }
        public byte Height { get; set; }
        public byte Body { get; set; }
        public byte SkinColor { get; set; }
        public byte HairStyle { get; set; }
        public byte HairColor { get; set; }
        public byte HairMesh { get; set; }
        public byte FaceOutline { get; set; }
        public byte EyeType { get; set; }
        public byte EyeColor { get; set; }
        public PersonalityType VoiceType { get; set; }

        public LooksParameters()
        {
        }

        /// <summary>
        /// Copies every look value of _looks.
        /// </summary>
        public LooksParameters(IPlayerLooks _looks)
        {
            this.Name = _looks.Name;
            this.SexType = _looks.SexType;
            this.Height = _looks.Height;
            this.Body = _looks.Body;
            this.SkinColor = _looks.SkinColor;
            this.HairStyle = _looks.HairStyle;
            this.HairColor = _looks.HairColor;
            this.HairMesh = _looks.HairMesh;
            this.FaceOutline = _looks.FaceOutline;
            this.EyeType = _looks.EyeType;
            this.EyeColor = _looks.EyeColor;
            this.VoiceType = _looks.VoiceType;
        }
    }
}
