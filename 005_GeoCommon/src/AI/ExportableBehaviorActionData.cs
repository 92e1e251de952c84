/*
 * Holds a behavior action node's list of action ids, which XmlSerializer writes as one "action"
 * element per entry.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Geo.Common.AI
{
    public class ExportableBehaviorActionData
    {
        [XmlArrayItem ("action")]
        public List<int> Actions {
            get;
            set;
        }
    }
}
