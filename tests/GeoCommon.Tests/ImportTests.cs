/*
 * Feeds tab-separated text to TSVTextDataImporter.Convert and checks the typed rows that come
 * back. It covers MasterData mode, where a header line names the columns, and Original mode, where
 * columns follow property order with no header. Conversion errors are captured through the
 * overridden log callback.
 */
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.Common.Tools;
using Xunit;

public class ImportTests
{
    /// <summary>
    /// Its property types set how each column must parse, and in Original mode their declared order
    /// sets the column order.
    /// </summary>
    public class Row
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public float Rate { get; set; }
        public ArmsFormCategory Form { get; set; }
        public bool Enable { get; set; }
    }

    class Importer : TSVTextDataImporter
    {
        public List<string> Errors = new List<string>();
        /// <summary>
        /// Keeps each error message so a test can count them and read their text.
        /// </summary>
        protected override void convert_error_log_callback(string _error_msg) { Errors.Add(_error_msg); }
    }

    [Fact]
    public void TabSeparatedTextBecomesItsClassAndAMalformedRowIsLeftOut()
    {
        var importer = new Importer();
        // Lines end in both \r\n and \n, the empty third line yields no row, and the row whose Id
        // is x is dropped; the last row gives Form as a number and Enable as true.
        var rows = importer.Convert<Row>("Id\tName\tRate\tForm\tEnable\r\n1\tblade\t0.5\tLongBlade\t1\n\nx\tbad\t1\tSniper\t0\n3\tgun\t2\t7\ttrue\n", TSVTextDataImporter.ImportType.MasterData);
        Assert.Equal(2, rows.Length);
        Assert.Equal("blade", rows[0].Name);
        Assert.Equal(0.5f, rows[0].Rate);
        Assert.Equal(ArmsFormCategory.LongBlade, rows[0].Form);
        Assert.True(rows[0].Enable && rows[1].Enable);
        Assert.Equal(ArmsFormCategory.Sniper, rows[1].Form);
        Assert.Single(importer.Errors);
        // The bad row stands on the text's fourth line, after an empty one.
        Assert.Contains("line 4", importer.Errors[0]);
    }

    [Fact]
    public void OriginalReadsColumnsInPropertyOrder()
    {
        // With no header line, 4, spear and 1.5 fill Id, Name and Rate, the first three
        // properties.
        var rows = new Importer().Convert<Row>("4\tspear\t1.5", TSVTextDataImporter.ImportType.Original);
        Assert.Equal(4, rows[0].Id);
        Assert.Equal(1.5f, rows[0].Rate);
    }
}
