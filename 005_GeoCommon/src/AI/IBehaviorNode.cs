namespace Geo.Common.AI
{
    /// <summary>
    /// A behaviour-tree node that can be read back from its exported XML.
    /// </summary>
    public interface IDeserializableBehaviorNode
    {
    }

    /// <summary>
    /// A behaviour-tree node that can be written out as XML.
    /// </summary>
    public interface ISerializableBehaviorNode
    {
    }

    /// <summary>
    /// An exportable selector node: it runs its children in order.
    /// </summary>
    public interface ISerializableSelectorNode : ISerializableBehaviorNode
    {
    }

    /// <summary>
    /// An exportable decorator node: it guards its single child.
    /// </summary>
    public interface ISerializableDecoratorNode : ISerializableBehaviorNode
    {
    }

    /// <summary>
    /// An exportable action node: a leaf that does one thing.
    /// </summary>
    public interface ISerializableActionNode : ISerializableBehaviorNode
    {
    }
}
