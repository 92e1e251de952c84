/*
 * Stores enemy resistance values in three layers (a base layer, one added when the enemy is
 * broken, and one added on burst) and sums them when a resistance is looked up. XML reading and
 * writing go through a shared dispatcher keyed by element name. The dispatcher hands each child
 * element to the matching layer's own ReadXml or WriteXml.
 */
using System.Xml;
using System.Xml.Serialization;


namespace Geo.Common
{
    public class EnemyResistance : IEnemyResistance, IXmlSerializable
    {
        private class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, EnemyResistance>
        {
            public ElementDispatcher()
            {
                // Each entry links an element name to a read action and a write action on the
                // layer of the same name.
                Add("Normal", (reader, _this) => { _this.Normal.ReadXml(reader); }, (writer, _this) => { _this.Normal.WriteXml(writer); });
                Add("Broken", (reader, _this) => { _this.Broken.ReadXml(reader); }, (writer, _this) => { _this.Broken.WriteXml(writer); });
                Add("Burst", (reader, _this) => { _this.Burst.ReadXml(reader); }, (writer, _this) => { _this.Burst.WriteXml(writer); });
            }
        };

        private EnemyResistanceElement normal;
        private EnemyResistanceElement broken;
        private EnemyResistanceElement burst;

        public EnemyResistanceElement Normal
        {
            get { return normal; }
            set { normal = value; }
        }

        public EnemyResistanceElement Broken
        {
            get { return broken; }
            set { broken = value; }
        }

        public EnemyResistanceElement Burst
        {
            get { return burst; }
            set { burst = value; }
        }

        public int GetResistance(EnemyResistanceId resistanceId, bool isBroken, bool isTargetBurst)
        {
            // The enum value is cast to an int and used as the position within each layer.
            int index = (int)resistanceId;
            return GetValueByIndex(index, isBroken, isTargetBurst);
        }

        private int GetValueByIndex(int index, bool onBroken, bool onBurst)
        {
            // The base value is always taken, and the other layers are added on top; for example,
            // Normal 10, Broken 5 and Burst 20 give 15 when only broken, and 35 when both flags
            // are set.
            int value = Normal.GetByIndex(index);
            if (onBroken == true)
            {
                value += Broken.GetByIndex(index);
            }
            if (onBurst == true)
            {
                value += Burst.GetByIndex(index);
            }
            return value;
        }

        public EnemyResistance()
        {
            // Every layer starts as a new element, so lookups and XML reads have an object to work
            // with.
            Normal = new EnemyResistanceElement();
            Broken = new EnemyResistanceElement();
            Burst = new EnemyResistanceElement();
        }

        public EnemyResistance(IEnemyResistance original)
        {
            // New element objects are built from the source's layers, so the copy does not share
            // layer instances with the original.
            Normal = new EnemyResistanceElement(original.Normal);
            Broken = new EnemyResistanceElement(original.Broken);
            Burst = new EnemyResistanceElement(original.Burst);
        }

        public EnemyResistance Clone()
        {
            return new EnemyResistance(this);
        }

        #region IXmlSerializable メンバ
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Child elements are handled one after another, and the loop stops at the first node
            // that is not a start element.
            while (reader.IsStartElement() == true)
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
                ElementDispatcher.Instance.OnRead(reader, this);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            ElementDispatcher.Instance.OnWrite(writer, this);
        }
        #endregion
    }
}
