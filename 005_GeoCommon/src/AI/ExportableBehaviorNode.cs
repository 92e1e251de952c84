/*
 * Describes one node of a behavior tree in a form XmlSerializer can write and read, with static
 * factories for selector, decorator and action nodes. The Type code decides which payload applies:
 * selectors use ChildList, decorators use DecoratorData plus a one-element ChildList, and actions
 * use ActionData. Trees are built bottom-up by passing finished child nodes into the factories.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Geo.Common.AI
{
    public class ExportableBehaviorNode : IDeserializableBehaviorNode, ISerializableActionNode, ISerializableDecoratorNode, ISerializableSelectorNode, ISerializableBehaviorNode
    {
        /// <summary>
        /// Type 1; the params array is copied into a new list, so calling with no arguments gives
        /// an empty child list rather than null.
        /// </summary>
        static public ExportableBehaviorNode CreateSelector(params ExportableBehaviorNode[] _sons)
        {
            ExportableBehaviorNode selector = new ExportableBehaviorNode();
            selector.Type = 1;
            selector.ChildList = new List<ExportableBehaviorNode>(_sons);
            return selector;
        }
        /// <summary>
        /// Type 2; the single child is wrapped in a one-element ChildList.
        /// </summary>
        static public ExportableBehaviorNode CreateDecorator(ExportableBehaviorDecoratorData _decorator, ExportableBehaviorNode _child)
        {
            ExportableBehaviorNode decorator = new ExportableBehaviorNode();
            decorator.Type = 2;
            decorator.DecoratorData = _decorator;
            decorator.ChildList = new List<ExportableBehaviorNode>(new ExportableBehaviorNode[] { _child });
            return decorator;
        }
        /// <summary>
        /// Type 3; ChildList and DecoratorData are left null here.
        /// </summary>
        static public ExportableBehaviorNode CreateAction(ExportableBehaviorActionData _action_data)
        {
            ExportableBehaviorNode action = new ExportableBehaviorNode();
            action.Type = 3;
            action.ActionData = _action_data;
            return action;
        }

        /// <summary>
        /// Node kind code set by the factories: 1 selector, 2 decorator, 3 action.
        /// </summary>
        [XmlAttribute ("type")]
        public int Type {
            get;
            set;
        }

        [XmlElement]
        public ExportableBehaviorDecoratorData DecoratorData {
            get;
            set;
        }

        [XmlElement]
        public ExportableBehaviorActionData ActionData {
            get;
            set;
        }

        [XmlElement]
        public List<ExportableBehaviorNode> ChildList {
            get;
            set;
        }
    }
}
