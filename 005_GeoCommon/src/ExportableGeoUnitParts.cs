/*
 * Holds exportable enemy data (a unit with rewards, status resistances and a list of body parts)
 * and moves it to and from XML through IXmlSerializable. Each class sends reading and writing
 * through a nested ElementDispatcher that maps element names to read and write delegates, so
 * ReadXml only loops over child elements and lets the dispatcher fill the matching property. The
 * unit's PartsList delegate wraps each part in an ExportableEnemyUnitParts element and calls that
 * part's own ReadXml or WriteXml inside it. Copy constructors and Clone make deep copies, cloning
 * resistances and every part, so a copy shares no resistance or part objects with its source.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Geo.Common.Enemy;

namespace Geo.Common
{
    public class ExportableEnemyUnitParts : IXmlSerializable
    {
        /// <summary>
        /// 部位ID
        /// </summary>
        public EnemyPartsId Id
        {
            get;
            set;
        }

        /// <summary>
        /// HP
        /// </summary>
        public int Hp
        {
            get;
            set;
        }

        /// <summary>
        /// 属性耐性
        /// </summary>
        public EnemyResistance Resistance
        {
            get;
            set;
        }

        /// <summary>
        /// 怯み拒否回数
        /// </summary>
        public int BreakWithstandDownCount
        {
            get;
            set;
        }

        /// <summary>
        /// 怯み有効フラグ
        /// </summary>
        public bool CanBreak
        {
            get;
            set;
        }

        /// <summary>
        /// 斬撃ダメージ有効フラグ
        /// </summary>
        public bool EnableBladeDamage
        {
            get;
            set;
        }

        /// <summary>
        /// 射撃ダメージ有効フラグ
        /// </summary>
        public bool EnableBulletDamage
        {
            get;
            set;
        }

        /// <summary>
        /// 捕食ダメージ有効フラグ
        /// </summary>
        public bool EnableEatingDamage
        {
            get;
            set;
        }

        /// <summary>
        /// The parameterless form gives a part that is ready to be filled from XML, with
        /// EnemyPartsId.Body as its default Id.
        /// </summary>
        public ExportableEnemyUnitParts() : this(EnemyPartsId.Body)
        {
        }

        public ExportableEnemyUnitParts(EnemyPartsId partId)
        {
            this.Id = partId;
            this.Resistance = new EnemyResistance();
            // A new part starts fully vulnerable: it can break and takes blade, bullet and eating
            // damage until XML or a caller turns a flag off.
            this.CanBreak = true;
            this.EnableBladeDamage = true;
            this.EnableBulletDamage = true;
            this.EnableEatingDamage = true;

            // These defaults of 3 and 1 HP stay in place for any element the XML leaves out,
            // because each read delegate sets only its own property.
            this.BreakWithstandDownCount = 3;
            this.Hp = 1;
        }

        /// <summary>
        /// Resistance is cloned rather than shared, so editing the copy's resistance leaves the
        /// original untouched; original and its Resistance must be non-null or this throws
        /// NullReferenceException.
        /// </summary>
        public ExportableEnemyUnitParts(ExportableEnemyUnitParts original)
        {
            this.Id = original.Id;
            this.Hp = original.Hp;
            this.Resistance = original.Resistance.Clone();
            this.CanBreak = original.CanBreak;
            this.EnableBladeDamage = original.EnableBladeDamage;
            this.EnableBulletDamage = original.EnableBulletDamage;
            this.EnableEatingDamage = original.EnableEatingDamage;
            this.BreakWithstandDownCount = original.BreakWithstandDownCount;
            this.Hp = original.Hp;
        }

        public ExportableEnemyUnitParts Clone()
        {
            return new ExportableEnemyUnitParts(this);
        }

        #region IXmlSerializable メンバ

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The reader must already be inside the part's wrapper element, which the caller opens and
        /// closes. The loop hands each child start element to the dispatcher and stops at the first
        /// node that is not a start element, leaving the closing tag for the caller.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            while (reader.IsStartElement())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
                // Each OnRead call must consume the current element, or IsStartElement would see
                // the same element again and the loop would not advance.
                ElementDispatcher.Instance.OnRead(reader, this);
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            ElementDispatcher.Instance.OnWrite(writer, this);
        }

        #endregion

        /// <summary>
        /// Pairs each XML element name with a delegate that reads the element into a part and one
        /// that writes the part's value as text.
        /// </summary>
        class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, ExportableEnemyUnitParts>
        {
            public ElementDispatcher()
            {
                // The Id is written as the enum member name from ToString and parsed back with
                // Enum.Parse, so an unknown name makes reading throw and renaming an EnemyPartsId
                // member changes what can be read.
                Add("Id",
                    (reader, _this) => { _this.Id = (EnemyPartsId)Enum.Parse(typeof(EnemyPartsId), reader.ReadString()); },
                        (writer, _this) => { writer.WriteString(_this.Id.ToString()); }
                );
                Add("Hp",
                    (reader, _this) => { _this.Hp = reader.ReadContentAsInt(); },
                        (writer, _this) => { writer.WriteString(_this.Hp.ToString()); }
                );
                // Reading builds a fresh EnemyResistance and assigns it only after its ReadXml
                // returns, so a throwing read keeps the previous Resistance; writing serializes a
                // new EnemyResistance built from the current one.
                Add("Resistance",
                    (reader, _this) => { var value = new EnemyResistance(); value.ReadXml(reader); _this.Resistance = value;},
                        (writer, _this) => { var value = new EnemyResistance(_this.Resistance); value.WriteXml(writer);}
                );
                Add("BreakWithstandDownCount",
                    (reader, _this) => { _this.BreakWithstandDownCount = reader.ReadContentAsInt(); },
                        (writer, _this) => { writer.WriteString(_this.BreakWithstandDownCount.ToString()); }
                );
                // bool.ToString writes True or False, which bool.Parse reads back regardless of
                // case; any other text makes Parse throw FormatException.
                Add("CanBreak",
                    (reader, _this) => { _this.CanBreak = bool.Parse(reader.ReadContentAsString()); },
                        (writer, _this) => { writer.WriteString(_this.CanBreak.ToString()); }
                );
                Add("EnableBladeDamage",
                    (reader, _this) => { _this.EnableBladeDamage = bool.Parse(reader.ReadContentAsString()); },
                        (writer, _this) => { writer.WriteString(_this.EnableBladeDamage.ToString()); }
                );
                // EnableBullteDamage is the element name written for EnableBulletDamage; the next
                // entry, EnableBulteDamage, sets the same property on read but is registered with
                // no writer delegate.
                Add("EnableBullteDamage",
                    (reader, _this) => { _this.EnableBulletDamage = bool.Parse(reader.ReadContentAsString()); },
                        (writer, _this) => { writer.WriteString(_this.EnableBulletDamage.ToString()); }
                );
                Add("EnableBulteDamage",
                    (reader, _this) => { _this.EnableBulletDamage = bool.Parse(reader.ReadContentAsString()); },
                        null
                );
                Add("EnableEatingDamage",
                    (reader, _this) => { _this.EnableEatingDamage = bool.Parse(reader.ReadContentAsString()); },
                        (writer, _this) => { writer.WriteString(_this.EnableEatingDamage.ToString()); }
                );
            }
        }
    }

    /// <summary>
    /// エネミー情報
    /// </summary>
    public class ExportableEnemyUnit : IXmlSerializable
    {
        /// <summary>
        /// エネミーID
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// エネミー名
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// エネミーHP
        /// </summary>
        public int Hp
        {
            get;
            set;
        }

        /// <summary>
        /// 獲得経験値
        /// </summary>
        public int Exp
        {
            get;
            set;
        }

        /// <summary>
        /// 獲得所持金
        /// </summary>
        public int Money
        {
            get;
            set;
        }

        /// <summary>
        /// 獲得アラガミ弾
        /// </summary>
        public int AragamiBullet
        {
            get;
            set;
        }

        /// <summary>
        /// 状態異常耐性
        /// </summary>
        public EnemyBadStatusResistance BadStatusResistance
        {
            get;
            set;
        }

        /// <summary>
        /// エネミーパーツリスト
        /// </summary>
        public List<ExportableEnemyUnitParts> PartsList
        {
            get;
            set;
        }

        /// <summary>
        /// A new unit has an empty parts list, an empty Name and 1 HP, while Id, Exp, Money and
        /// AragamiBullet stay 0.
        /// </summary>
        public ExportableEnemyUnit()
        {
            //初期化
            this.PartsList = new List<ExportableEnemyUnitParts>();
            // Name starts as an empty string because its writer calls ToString on it, which would
            // throw on null.
            this.Name = "";
            this.Hp = 1;
            this.BadStatusResistance = new EnemyBadStatusResistance();
        }

        /// <summary>
        /// The bad-status resistance and each part are cloned into new objects, in the same list
        /// order, so the copy and the original can be edited separately.
        /// </summary>
        public ExportableEnemyUnit(ExportableEnemyUnit original)
        {
            this.Id = original.Id;
            this.Name = original.Name;
            this.Hp = original.Hp;
            this.AragamiBullet = original.AragamiBullet;
            this.Money = original.Money;
            this.Exp = original.Exp;
            this.BadStatusResistance = original.BadStatusResistance.Clone();

            this.PartsList = new List<ExportableEnemyUnitParts>();
            foreach (var part in original.PartsList)
            {
                this.PartsList.Add(part.Clone());
            }
        }

        public ExportableEnemyUnit Clone()
        {
            return new ExportableEnemyUnit(this);
        }

        #region IXmlSerializable メンバ

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Unlike the part's ReadXml, this one consumes its own ExportableEnemyUnit start and end
        /// tags, so the reader must be on that element; WriteXml writes only the children and
        /// leaves the outer element to the caller.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.ReadStartElement("ExportableEnemyUnit");
            while (reader.IsStartElement())
            {
                if (reader.NodeType == XmlNodeType.EndElement) break;
                ElementDispatcher.Instance.OnRead(reader, this);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            ElementDispatcher.Instance.OnWrite(writer, this);
        }

        #endregion

        class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, ExportableEnemyUnit>
        {
            public ElementDispatcher()
            {
                Add("Id",
                    (reader, _this) => { _this.Id = reader.ReadContentAsInt(); },
                        (writer, _this) => { writer.WriteString(_this.Id.ToString()); }
                );
                Add("Name",
                    (reader, _this) => { _this.Name = reader.ReadContentAsString(); },
                        (writer, _this) => { writer.WriteString(_this.Name.ToString()); }
                );
                Add("Hp",
                    (reader, _this) => { _this.Hp = reader.ReadContentAsInt(); },
                        (writer, _this) => { writer.WriteString(_this.Hp.ToString()); }
                );
                Add("Exp",
                    (reader, _this) => { _this.Exp = reader.ReadContentAsInt(); },
                        (writer, _this) => { writer.WriteString(_this.Exp.ToString()); }
                );
                Add("Money",
                    (reader, _this) => { _this.Money = reader.ReadContentAsInt(); },
                        (writer, _this) => { writer.WriteString(_this.Money.ToString()); }
                );
                Add("AragamiBullet",
                    (reader, _this) => { _this.AragamiBullet = reader.ReadContentAsInt(); },
                        (writer, _this) => { writer.WriteString(_this.AragamiBullet.ToString()); }
                );
                // Unlike Resistance on parts, the bad-status resistance is read into the existing
                // instance in place, so it depends on the constructor having created one.
                Add("BadStatusResistance",
                    (reader, _this) => { _this.BadStatusResistance.ReadXml(reader); },
                        (writer, _this) => { _this.BadStatusResistance.WriteXml(writer); }
                );
                Add("PartsList",
                    (reader, _this) =>
                    {
                        // Appends one part for each consecutive ExportableEnemyUnitParts element
                        // without clearing PartsList first, so parts already in the list are kept.
                        while (reader.IsStartElement("ExportableEnemyUnitParts"))
                        {
                            // The wrapper tags are consumed here because the part's ReadXml reads
                            // only the children inside them.
                            reader.ReadStartElement("ExportableEnemyUnitParts");
                            // Each part starts from constructor defaults, so children missing from
                            // its element keep those values.
                            var parts = new ExportableEnemyUnitParts();
                            parts.ReadXml(reader);
                            _this.PartsList.Add(parts);
                            reader.ReadEndElement();
                        }
                    },
                        (writer, _this) =>
                        {
                            // Writes one ExportableEnemyUnitParts wrapper per part in list order,
                            // the same shape the reader expects.
                            foreach (var unit in _this.PartsList)
                            {
                                writer.WriteStartElement("ExportableEnemyUnitParts");
                                unit.WriteXml(writer);
                                writer.WriteEndElement();
                            }
                        }
                );
            }
        }
    }
}
