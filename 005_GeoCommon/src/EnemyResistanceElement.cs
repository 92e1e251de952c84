/*
 * Holds ten integer resistance values for an enemy in one fixed-size array. The named properties
 * and the index accessors all read and write the same slots. An instance can be built empty,
 * copied from any IEnemyResistanceElement through its index accessor, or cloned. XML reading and
 * writing go through a private dispatcher that maps each child element name to a property, so
 * together the dispatcher keys and the slot behind each property fix the serialized layout.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO.Compression;

namespace Geo.Common
{
    public class EnemyResistanceElement : IEnemyResistanceElement, IXmlSerializable
    {

        /// <summary>
        /// Each named property reads and writes one fixed slot of element, and the slots follow the
        /// declaration order here. BladeSunder is slot 0 and God is slot 9, so GetByIndex(9) and
        /// God return the same value.
        /// </summary>
        public int BladeSunder
        {
            get { return element[0]; }
            set { element[0] = value; }
        }

        public int BladePierce
        {
            get { return element[1]; }
            set { element[1] = value; }
        }

        public int BladeCrush
        {
            get { return element[2]; }
            set { element[2] = value; }
        }

        public int GunSunder
        {
            get { return element[3]; }
            set { element[3] = value; }
        }

        public int GunPierce
        {
            get { return element[4]; }
            set { element[4] = value; }
        }

        public int GunCrush
        {
            get { return element[5]; }
            set { element[5] = value; }
        }

        public int Fire
        {
            get { return element[6]; }
            set { element[6] = value; }
        }

        public int Ice
        {
            get { return element[7]; }
            set { element[7] = value; }
        }

        public int Thunder
        {
            get { return element[8]; }
            set { element[8] = value; }
        }

        public int God
        {
            get { return element[9]; }
            set { element[9] = value; }
        }

        /// <summary>
        /// 属性耐性
        /// 0..斬激
        /// 1..突激
        /// 2..打撃
        /// 3..射撃
        /// 4..貫通
        /// 5..爆撃
        /// 6..炎
        /// 7..冷気
        /// 8..雷
        /// 9..神
        /// </summary>
        private int[] element = new int[10];

        public EnemyResistanceElement()
        {
            element = new int[10];
        }

        /// <summary>
        /// Copies slot by slot through the interface rather than the array, so original may be any
        /// IEnemyResistanceElement. It must be non-null, and its GetByIndex must accept 0 through
        /// 9.
        /// </summary>
        public EnemyResistanceElement(IEnemyResistanceElement original)
        {
            element = new int[10];

            for (int i = 0; i < element.Length; i++)
            {
                element[i] = original.GetByIndex(i);
            }

        }

        /// <summary>
        /// There is no range check here: an i outside 0 to 9 makes the array throw
        /// IndexOutOfRangeException, and no value changes.
        /// </summary>
        public void SetByIndex(int i, int value)
        {
            element[i] = value;
        }

        public int GetByIndex(int i)
        {
            return element[i];
        }

        /// <summary>
        /// The ten values are copied into the new instance's own array, so later writes to either
        /// object do not show in the other.
        /// </summary>
        public EnemyResistanceElement Clone()
        {
            EnemyResistanceElement eme = new EnemyResistanceElement();
            Array.Copy(element, eme.element, element.Length);
            return eme;
        }

        #region IXmlSerializable の実装

        public XmlSchema GetSchema()
        {
            return null;
        }


        /// <summary>
        /// Hands each consecutive start element to the dispatcher together with this instance,
        /// whose registered reader lambdas parse the content as an int and assign the matching
        /// property. The loop ends at the first node that is not a start element, such as the
        /// parent's end tag, and leaves the reader there for the caller.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            while (reader.IsStartElement())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    return;
                }
                XmlElementDispatcher<ElementDispacher, EnemyResistanceElement>.Instance.OnRead(reader, this);
            }
        }


        /// <summary>
        /// Output comes from the registered writer lambdas, each of which writes its property as
        /// decimal text via int.ToString, the form ReadContentAsInt reads back.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            XmlElementDispatcher<ElementDispacher, EnemyResistanceElement>.Instance.OnWrite(writer, this);
        }
        private class ElementDispacher : XmlElementDispatcher<ElementDispacher, EnemyResistanceElement>
        {
            /// <summary>
            /// Registers one read lambda and one write lambda per property under its XML element
            /// name. Renaming a key here changes the file format, and files written with the old
            /// name no longer load that value.
            /// </summary>
            public ElementDispacher()
            {
                this.Add("BladeSunder", (reader, _this) => _this.BladeSunder = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.BladeSunder.ToString()));
                this.Add("BladePierce", (reader, _this) => _this.BladePierce = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.BladePierce.ToString()));
                this.Add("BladeCrush", (reader, _this) => _this.BladeCrush = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.BladeCrush.ToString()));
                //射撃属性
                this.Add("GunSunder", (reader, _this) => _this.GunSunder = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.GunSunder.ToString()));
                this.Add("GunPierce", (reader, _this) => _this.GunPierce = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.GunPierce.ToString()));
                this.Add("GunCrush", (reader, _this) => _this.GunCrush = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.GunCrush.ToString()));
                this.Add("Fire", (reader, _this) => _this.Fire = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.Fire.ToString()));
                this.Add("Ice", (reader, _this) => _this.Ice = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.Ice.ToString()));
                this.Add("Thunder", (reader, _this) => _this.Thunder = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.Thunder.ToString()));
                this.Add("God", (reader, _this) => _this.God = reader.ReadContentAsInt(),
                                       (writer, _this) => writer.WriteString(_this.God.ToString()));
            }
        }

        #endregion
    }
}
