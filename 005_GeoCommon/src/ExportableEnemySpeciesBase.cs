/*
 * Holds one enemy species (id, name, size, body parts and sight data) with a deep-copy constructor
 * and an XML round trip. Both ReadXml and WriteXml pass the work to a shared ElementDispatcher,
 * which maps each element name to a read lambda and a write lambda. ReadXml consumes the
 * ExportableEnemySpecies wrapper itself and hands each child element to the dispatcher until none
 * remain. The lambdas handle only element content and never tags. The concrete sight-data type
 * comes from the subclass's CreateSightData while reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Geo.Common.Navigation;
using System.Xml;

namespace Geo.Common
{
    /// <summary>
    /// エクスポートエディタとゲーム内で使われている敵キャラ種情報クラスの基底クラス
    /// </summary>
    public abstract class ExportableEnemySpeciesBase : IXmlSerializable
    {
        #region プロパティ
        /// <summary>
        /// 敵キャラID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 敵キャラ名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 敵キャラサイズ(AITable.csvの数値)
        /// </summary>
        public AgentSizeType Size { get; set; }

        public List<ExportableEnemySpeciesParts> PartsList { get; set; }

        public ExportableEnemySpeciesSightDataBase SightData { get; set; }
        #endregion
        /// <summary>
        /// SightData stays null here until it is assigned or read from XML.
        /// </summary>
        public ExportableEnemySpeciesBase()
        {
            PartsList = new List<ExportableEnemySpeciesParts>();
            Name = "";
        }

        /// <summary>
        /// The copy is deep: every part and the sight data are cloned, so original.SightData must
        /// be set.
        /// </summary>
        public ExportableEnemySpeciesBase(ExportableEnemySpeciesBase original)
        {
            Id = original.Id;
            Name = original.Name;
            Size = original.Size;
            PartsList = new List<ExportableEnemySpeciesParts>(original.PartsList.Count);
            foreach (var part in original.PartsList)
            {
                PartsList.Add(part.Clone());
            }
            SightData = original.SightData.Clone();
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The reader must be on the ExportableEnemySpecies start element, or this throws.
            reader.ReadStartElement("ExportableEnemySpecies");

            // The loop ends at the wrapper's end tag, and each dispatched child must be fully
            // consumed, otherwise the reader does not advance.
            while (reader.IsStartElement())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }

                // Instance gives one shared dispatcher, so the name table is built once for all
                // objects.
                XmlElementDispatcher<ElementDispatcher, ExportableEnemySpeciesBase>.Instance.OnRead(reader, this);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlElementDispatcher<ElementDispatcher, ExportableEnemySpeciesBase>.Instance.OnWrite(writer, this);
        }

        protected abstract ExportableEnemySpeciesSightDataBase CreateSightData();

        private class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, ExportableEnemySpeciesBase>
        {
            public ElementDispatcher()
            {
                Add("Id", (reader, _this) => { _this.Id = reader.ReadContentAsInt(); },
                    (writer, _this) => { writer.WriteString(_this.Id.ToString()); });
                Add("Name", (reader, _this) => { _this.Name = reader.ReadContentAsString(); },
                    (writer, _this) => { writer.WriteString(_this.Name); });
                // The name written by ToString parses back through Enum.Parse, which is
                // case-sensitive and throws on an unknown name.
                Add("Size",   (reader,_this)=> { _this.Size = (AgentSizeType)Enum.Parse(typeof(AgentSizeType), reader.ReadContentAsString()); },
                    (writer, _this) => { writer.WriteString(_this.Size.ToString()); });
                Add("PartsList",
                    (reader, _this) =>
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(ExportableEnemySpeciesParts));
                        // Parts are read as consecutive ExportableEnemySpeciesParts elements and
                        // appended to the current list, which is never cleared, so existing parts
                        // are kept.
                        while (reader.IsStartElement("ExportableEnemySpeciesParts"))
                        {
                            ExportableEnemySpeciesParts part = serializer.Deserialize(reader) as ExportableEnemySpeciesParts;
                            _this.PartsList.Add(part);
                        }
                    },
                    (writer, _this) =>
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(ExportableEnemySpeciesParts));
                        foreach (ExportableEnemySpeciesParts part in _this.PartsList)
                        {
                            // Each part becomes one ExportableEnemySpeciesParts element, the shape
                            // the reading loop expects.
                            serializer.Serialize(writer, part);
                        }
                    });
                Add("SightData",
                    (reader, _this) =>
                    {
                        // Every SightData element replaces the sight data with a fresh
                        // subclass-chosen instance before its content is read.
                        _this.SightData = _this.CreateSightData();
                        _this.SightData.ReadXml(reader);
                    },
                    (writer, _this) => { _this.SightData.WriteXml(writer); });
            }
        }
    }
}
