/*
 * Base for one part of an enemy action that can be saved to and loaded from XML: a part type, a
 * length, and two per-keyframe lists of collision capsules. Subclasses supply the concrete capsule
 * through CreateCupsule, which the reader calls for every Capsule element, so this base never
 * names a capsule type. A private dispatcher maps the element names PartLength, PartType,
 * AttackCollision and HitCollision to lambdas. Both collision lambdas share ReadCollisions and
 * WriteCollisions, so both lists use the same nested ArrayOfCapsule/Capsule layout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using Geo.Common.Enemy;

namespace Geo.Common
{
    public abstract class ExportableEnemyActionPartBase : IXmlSerializable
    {

        public EnemyActionPartType PartType
        {
            get;
            set;
        }

        public float PartLength
        {
            get;
            set;
        }

        /// <summary>
        /// ターゲットの攻撃判定。
        /// パート内の各キーフレーム別に判定をおく
        /// </summary>
        public List<List<ExportableEnemyCapsuleBase>> AttackCollision
        {
            get;
            set;
        }

        /// <summary>
        /// 自身の攻撃判定。各キーフレームに対応して生成。
        /// </summary>
        public List<List<ExportableEnemyCapsuleBase>> HitCollision
        {
            get;
            set;
        }

        /// <summary>
        /// Both lists start empty rather than null so that WriteXml can enumerate them on a new
        /// instance. ReadXml replaces them with freshly built lists.
        /// </summary>
        public ExportableEnemyActionPartBase()
        {
            this.AttackCollision = new List<List<ExportableEnemyCapsuleBase>>();
            this.HitCollision = new List<List<ExportableEnemyCapsuleBase>>();
        }

        /// <summary>
        /// Called once per Capsule element during reading. Each result is added to the lists, so it
        /// must return a new capsule each time.
        /// </summary>
        public abstract ExportableEnemyCapsuleBase CreateCupsule();

        /// <summary>
        /// Builds one inner list per ArrayOfCapsule element, so three sibling ArrayOfCapsule
        /// elements give an outer list of three keyframes. It stops at the first element with
        /// another name, or at an end tag, and leaves the reader positioned there for the
        /// dispatcher.
        /// </summary>
        private List<List<ExportableEnemyCapsuleBase>> ReadCollisions(XmlReader reader)
        {
            List<List<ExportableEnemyCapsuleBase>> collisions = new List<List<ExportableEnemyCapsuleBase>>();

            while(reader.IsStartElement("ArrayOfCapsule"))
            {
                var cc = new List<ExportableEnemyCapsuleBase>();

                // A self-closing ArrayOfCapsule still adds an empty inner list, which keeps later
                // keyframes at their positions.
                if (reader.IsEmptyElement)
                {
                    reader.Read();
                }
                else
                {
                    reader.ReadStartElement("ArrayOfCapsule");
                    if (reader.IsEmptyElement)
                    {
                        reader.Read();
                    }
                    else
                    {
                        while (reader.IsStartElement("Capsule"))
                        {
                            // The capsule's own ReadXml reads only its contents. The Capsule start
                            // and end tags are consumed here around that call.
                            ExportableEnemyCapsuleBase c = CreateCupsule();
                            reader.ReadStartElement("Capsule");
                            c.ReadXml(reader);
                            reader.ReadEndElement();
                            cc.Add(c);
                        }
                        reader.ReadEndElement();
                    }
                }
                collisions.Add(cc);
            }
            return collisions;
        }

        /// <summary>
        /// Mirror of ReadCollisions: each inner list, even an empty one, becomes one ArrayOfCapsule
        /// element, so the keyframe count survives a round trip.
        /// </summary>
        private void WriteCollisions(XmlWriter writer, List<List<ExportableEnemyCapsuleBase>> collisions)
        {
            foreach (var c in collisions)
            {
                writer.WriteStartElement("ArrayOfCapsule");
                foreach (var cc in c)
                {
                    writer.WriteStartElement("Capsule");
                    cc.WriteXml(writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }


        #region IXmlSerializable の実装

        public XmlSchema GetSchema()
        {
            return null;
        }


        /// <summary>
        /// Consumes the ExportableEnemyActionPart wrapper itself, so the reader must already be on
        /// that start tag. WriteXml does not write this wrapper, so whoever writes the part has to
        /// write it around the output.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("ExportableEnemyActionPart");
            while (reader.IsStartElement())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
                XmlElementDispatcher<ElementDispatcher, ExportableEnemyActionPartBase>.Instance.OnRead(reader, this);
            }
            reader.ReadEndElement();
        }


        public void WriteXml(XmlWriter writer)
        {
            XmlElementDispatcher<ElementDispatcher, ExportableEnemyActionPartBase>.Instance.OnWrite(writer, this);
        }

        private class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, ExportableEnemyActionPartBase>
        {
            public ElementDispatcher()
            {
                // PartLength is written with XmlConvert so the decimal separator does not depend
                // on the current culture, and ReadContentAsFloat parses it back. PartType is
                // stored as the enum member name, and an unknown name makes Enum.Parse throw.
                this.Add("PartLength", (reader, _this) => _this.PartLength = reader.ReadContentAsFloat(),
                                      (writer, _this) => writer.WriteString(XmlConvert.ToString(_this.PartLength)));
                this.Add("PartType", (reader, _this) => _this.PartType = (EnemyActionPartType)Enum.Parse(typeof(EnemyActionPartType), reader.ReadContentAsString()),
                                      (writer, _this) => writer.WriteString(_this.PartType.ToString()));
                this.Add("AttackCollision", (reader, _this) => _this.AttackCollision = _this.ReadCollisions(reader),
                                      (writer, _this) => _this.WriteCollisions(writer, _this.AttackCollision));
                this.Add("HitCollision", (reader, _this) => _this.HitCollision = _this.ReadCollisions(reader),
                                      (writer, _this) => _this.WriteCollisions(writer, _this.HitCollision));
            }
        }
        #endregion
    }
}
