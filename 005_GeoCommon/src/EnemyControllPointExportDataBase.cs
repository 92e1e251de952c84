using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Geo.Common
{
    /// <summary>
    /// One control point of an exported enemy action; each game side reads and writes its own
    /// kind (EnemyActionExportDataBase.CreateControllPoint).
    /// </summary>
    public abstract class EnemyControllPointExportDataBase : IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public abstract void ReadXml(XmlReader reader);

        public abstract void WriteXml(XmlWriter writer);
    }
}
