/*
 * Holds five sight settings (an offset vector, an elevation, horizontal and vertical center
 * angles, and a radius) and serializes them to XML. ReadXml and WriteXml route each child tag
 * through a private dispatcher table of read and write lambdas. These tags sit inside an outer
 * element, which WriteXml names EnemySightExportData. Both methods are virtual and Clone is
 * abstract, so subclasses handle copying and any extra content.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Geo.Common
{
    public abstract class ExportableEnemySpeciesSightDataBase : IXmlSerializable
    {
        public abstract ExportableEnemySpeciesSightDataBase Clone();

        #region variables
        /// <summary>
        /// Stays null until assigned, since nothing in this class creates it, yet reading an Offset
        /// element calls into it.
        /// </summary>
        private IVector3 offset;
        private float directionElevation;
        private float horizontalCenterAngleDegree;
        private float verticalCenterAngleDegree;
        private float radius;
        #endregion

        #region properties

        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        public IVector3 Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public float VerticalCenterAngleDegree
        {
            get { return verticalCenterAngleDegree; }
            set { verticalCenterAngleDegree = value; }
        }

        public float HorizontalCenterAngleDegree
        {
            get { return horizontalCenterAngleDegree; }
            set { horizontalCenterAngleDegree = value; }
        }

        public float DirectionElevation
        {
            get { return directionElevation; }
            set { directionElevation = value; }
        }
        #endregion


        public XmlSchema GetSchema()
        {
            // nullを返すことで、生成したXmlが適合するスキーマを要求する自己記述が生成されない
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {

            // Consumes the wrapper start tag whatever its name, so the outer element need not
            // match the name WriteXml writes.
            reader.ReadStartElement();

            // Each handler must advance the reader, or the loop keeps returning to the same child.
            while (reader.IsStartElement())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
                ElementDispatcher.Instance.OnRead(reader, this);
            }
            // Consumes the wrapper's end tag, leaving the reader on whatever follows the whole
            // sight block.
            reader.ReadEndElement();
        }


        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("EnemySightExportData");
            ElementDispatcher.Instance.OnWrite(writer, this);
            writer.WriteEndElement();
        }

        #region impl

        /// <summary>
        /// Protected, so only subclasses can construct instances.
        /// </summary>
        protected ExportableEnemySpeciesSightDataBase()
        {
            // コンストラクタ
        }

        /// <summary>
        /// タグ要素とReadXml(),WriteXml()からの関数呼び出しとの対応を定義
        /// </summary>
        private class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, ExportableEnemySpeciesSightDataBase>
        {
            public ElementDispatcher()
            {
                Add("Offset"
                    , (reader, _this) =>
                    {
                        // Fills the existing Offset object in place instead of creating one, so
                        // Offset has to be set before reading.
                        _this.Offset.ReadXml(reader);
                    },
                    (wirter, _this) =>
                    {
                        _this.Offset.WriteXml(wirter);
                    }
                    );

                Add("Elevation"
                    , (reader, _this) =>
                    {
                        // Text that is not a valid XML float makes ReadContentAsFloat throw.
                        _this.DirectionElevation = reader.ReadContentAsFloat();
                    },
                    (wirter, _this) =>
                    {
                        // The invariant culture keeps a dot as the decimal separator, so 1.5 is
                        // written as "1.5" even where the local culture uses a comma, and
                        // ReadContentAsFloat parses that same form.
                        wirter.WriteString((_this.DirectionElevation.ToString(CultureInfo.InvariantCulture)));
                    }
                    );

                Add("HorizontalCenterAngle"
                    , (reader, _this) =>
                    {
                        _this.HorizontalCenterAngleDegree = reader.ReadContentAsFloat();
                    },
                    (wirter, _this) =>
                    {
                        wirter.WriteString((_this.HorizontalCenterAngleDegree.ToString(CultureInfo.InvariantCulture)));
                    }
                    );

                Add("VerticalCenterAngle"
                    , (reader, _this) =>
                    {
                        _this.VerticalCenterAngleDegree = reader.ReadContentAsFloat();
                    },
                    (wirter, _this) =>
                    {
                        wirter.WriteString((_this.VerticalCenterAngleDegree.ToString(CultureInfo.InvariantCulture)));
                    }
                    );

                Add("Radius"
                    , (reader, _this) =>
                    {
                        _this.Radius = reader.ReadContentAsFloat();
                    },
                    (wirter, _this) =>
                    {
                        wirter.WriteString((_this.Radius.ToString(CultureInfo.InvariantCulture)));
                    }
                    );
            }
        }

        #endregion
    }
}
