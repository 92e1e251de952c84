/*
 * Carries a decorator node's type code and argument, serialized as the "type" and "arg" XML
 * attributes of its element.
 */
using System.Xml.Serialization;

namespace Geo.Common.AI
{
    public class ExportableBehaviorDecoratorData
    {
        [XmlAttribute ("type")]
        public int Type {
            get;
            set;
        }

        [XmlAttribute ("arg")]
        public int Argument {
            get;
            set;
        }
    }
}
