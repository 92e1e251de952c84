/*
 * Round-trip tests of the common library's export formats: the binary navigation file header, XML
 * behavior-tree nodes through XmlSerializer, and the hand-written ReadXml/WriteXml of enemy
 * resistance and enemy actions. The navigation tests build the header bytes by hand with a
 * BinaryWriter. The action test writes and reads under a culture whose decimal separator is a
 * comma, so the numbers must not follow the current culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Geo.Common.AI;
using Geo.Common.Navigation;
using Xunit;

public class ExportDataTests
{
    /// <summary>
    /// Writes the header fields in the order NavigationFileHeader.Read takes them, then _tail_bytes
    /// zero bytes as the data after the header. The stream is rewound so a reader starts at the
    /// magic.
    /// </summary>
    static MemoryStream Header(string _magic, int _node_count, int _tail_bytes)
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        // BinaryWriter.Write(string) puts a length prefix before the characters, so a BinaryReader
        // can read the magic back as a string.
        writer.Write(_magic);
        writer.Write(7); writer.Write((byte)AgentSizeType.L);
        writer.Write(-100); writer.Write(200); writer.Write(50);
        // Voxel width 2 and depth 3, then the node count and a table size equal to its square.
        writer.Write(2); writer.Write(3); writer.Write(_node_count); writer.Write(_node_count * _node_count);
        writer.Write(new byte[_tail_bytes]);
        stream.Position = 0;
        return stream;
    }

    [Fact]
    public void NavigationHeaderIsRead()
    {
        // 2 nodes and 2 x 3 voxels need 2*2*2 + 2 + 6*4 = 34 bytes after the header.
        var header = new NavigationFileHeader();
        header.Read(new BinaryReader(Header("NAVIGATION", 2, 34)));
        Assert.Equal(7, header.id);
        Assert.Equal(AgentSizeType.L, header.agentSize);
        Assert.Equal(-100, header.heightLeft);
        Assert.Equal(50, header.cellSize);
        Assert.Equal(3, header.voxelDepth);
        Assert.Equal(2, header.nodeCount);
    }

    [Fact]
    public void NavigationHeaderRefusesAWrongMagicOrTooLittleData()
    {
        Assert.Throws<IOException>(() => new NavigationFileHeader().Read(new BinaryReader(Header("NAVIGATOR", 2, 34))));
        // 33 bytes is one short of the 34 the header's counts call for, so Read throws just as it
        // does for a wrong magic.
        Assert.Throws<IOException>(() => new NavigationFileHeader().Read(new BinaryReader(Header("NAVIGATION", 2, 33))));
    }

    [Fact]
    public void BehaviorTreeExportsAndReadsBack()
    {
        // A selector over two children: a decorator (type 4, argument 9) wrapping a two-action
        // node, and a one-action node. After the round trip the root's Type reads 1, the children
        // keep their order, and the nested actions read [5, 6].
        var tree = ExportableBehaviorNode.CreateSelector(
            ExportableBehaviorNode.CreateDecorator(new ExportableBehaviorDecoratorData { Type = 4, Argument = 9 },
                ExportableBehaviorNode.CreateAction(new ExportableBehaviorActionData { Actions = new List<int> { 5, 6 } })),
            ExportableBehaviorNode.CreateAction(new ExportableBehaviorActionData { Actions = new List<int> { 1 } }));
        var serializer = new XmlSerializer(typeof(ExportableBehaviorNode));
        var text = new StringWriter();
        serializer.Serialize(text, tree);
        var read = (ExportableBehaviorNode)serializer.Deserialize(new StringReader(text.ToString()));
        Assert.Equal(1, read.Type);
        Assert.Equal(2, read.ChildList.Count);
        Assert.Equal(9, read.ChildList[0].DecoratorData.Argument);
        Assert.Equal(new List<int> { 5, 6 }, read.ChildList[0].ChildList[0].ActionData.Actions);
    }
}

public class XmlDispatchTests
{
    [Fact]
    public void ResistanceReadsBackThroughItsElementDispatcher()
    {
        // The dispatchers read and write the content; the caller writes the enclosing element.
        var resistance = new Geo.Common.EnemyResistance();
        resistance.Normal.Fire = 10;
        resistance.Broken.Fire = 5;
        resistance.Burst.Fire = -3;
        var text = new StringWriter();
        using (var writer = System.Xml.XmlWriter.Create(text))
        {
            writer.WriteStartElement("Resistance");
            resistance.WriteXml(writer);
            writer.WriteEndElement();
        }
        var read = new Geo.Common.EnemyResistance();
        var reader = System.Xml.XmlReader.Create(new StringReader(text.ToString()));
        reader.MoveToContent();
        reader.ReadStartElement("Resistance");
        read.ReadXml(reader);
        Assert.Equal(10, read.GetResistance(Geo.Common.EnemyResistanceId.Fire, false, false));
        // With both flags true the normal, broken and burst values add up, 10 + 5 + (-3) = 12.
        // Ice, never set, reads 0.
        Assert.Equal(12, read.GetResistance(Geo.Common.EnemyResistanceId.Fire, true, true));
        Assert.Equal(0, read.GetResistance(Geo.Common.EnemyResistanceId.Ice, true, true));
    }

    /// <summary>
    /// Minimal concrete part and action so the abstract bases' ReadXml and WriteXml can run.
    /// CreateControllPoint returns null, and CreateCupsule returns a plain base capsule.
    /// </summary>
    private class EnemyActionPart : Geo.Common.ExportableEnemyActionPartBase
    {
        public override Geo.Common.ExportableEnemyCapsuleBase CreateCupsule() { return new Geo.Common.ExportableEnemyCapsuleBase(); }
    }

    private class EnemyAction : Geo.Common.ExportableEnemyActionBase
    {
        public override Geo.Common.EnemyControllPointExportDataBase CreateControllPoint() { return null; }
        public override Geo.Common.ExportableEnemyActionPartBase CreateActionPart() { return new EnemyActionPart(); }
    }

    [Fact]
    public void ActionSavedUnderADecimalCommaReadsBack()
    {
        var action = new EnemyAction();
        action.Range.Radius = 2.5f;
        action.ActionPartList.Add(new EnemyActionPart { PartLength = 1.5f });
        var culture = CultureInfo.CurrentCulture;
        // A clone of the invariant culture with ',' as its decimal separator, so a float formatted
        // through the current culture would come out as 2,5.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        var text = new StringWriter();
        var read = new EnemyAction();
        try
        {
            CultureInfo.CurrentCulture = comma;
            using (var writer = System.Xml.XmlWriter.Create(text))
            {
                writer.WriteStartElement("ExportableEnemyAction");
                action.WriteXml(writer);
                writer.WriteEndElement();
            }
            var reader = System.Xml.XmlReader.Create(new StringReader(text.ToString()));
            reader.MoveToContent();
            // Unlike the resistance test, ReadXml is handed the reader while it is still on the
            // ExportableEnemyAction start element.
            read.ReadXml(reader);
        }
        finally
        {
            // CurrentCulture is per thread, so it is restored in finally, even when a write or
            // read throws, to keep the comma out of later tests on this thread.
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(2.5f, read.Range.Radius);
        Assert.Equal(1.5f, read.ActionPartList[0].PartLength);
    }
}
