/*
 * Serializes an enemy action to XML and back: an action ID, two lists of capsule groups for attack
 * and hit collisions, and a list of control points. The private dispatcher maps each child tag
 * name to a pair of lambdas. ReadXml hands every child start element to the dispatcher, and
 * WriteXml hands it the whole object. The abstract factory methods create the concrete capsule and
 * control point objects, so a subclass picks their types and each created object reads and writes
 * its own content.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;



namespace Geo.Common
{

    /// <summary>
    /// アクションパートごとにわかれていない旧形式です
    /// </summary>
    [Obsolete("アクションパートごとにわかれていない旧形式です")]
    public abstract class EnemyActionExportDataBase : IXmlSerializable
    {
        /// <summary>
        /// Starts every collection empty rather than null, because the control point reader appends
        /// to the existing list and needs this instance.
        /// </summary>
        public EnemyActionExportDataBase()
        {
            AttackCollision = new List<List<ExportableEnemyCapsuleBase>>();
            HitCollision = new List<List<ExportableEnemyCapsuleBase>>();
            ControllPointCollection = new List<EnemyControllPointExportDataBase>();
        }
        /// <summary>
        /// Factory that ReadCollisions calls for each Capsule element; the subclass picks the
        /// concrete type, which then parses its own content.
        /// </summary>
        public abstract ExportableEnemyCapsuleBase CreateCupsule();
        public abstract EnemyControllPointExportDataBase CreateControllPoint();

        #region variables

        private GameParameter.EnemyActionID actionId;

        /// <summary>
        /// Each inner list holds the capsules of one ArrayOfCapsule element, and the outer list
        /// keeps these groups in document order.
        /// </summary>
        private List<List<ExportableEnemyCapsuleBase>> attackCollision;
        private List<List<ExportableEnemyCapsuleBase>> hitCollision;

        // アクションとして包括
        private List<EnemyControllPointExportDataBase> controllPointCollection;

        #endregion

        #region properties

        public GameParameter.EnemyActionID ActionId
        {
            get { return actionId; }
            set { this.actionId = value; }
        }

        public List<List<ExportableEnemyCapsuleBase>> AttackCollision
        {
            get { return attackCollision; }
            set { this.attackCollision = value; }
        }

        public List<List<ExportableEnemyCapsuleBase>> HitCollision
        {
            get { return hitCollision; }
            set { this.hitCollision = value; }
        }

        public List<EnemyControllPointExportDataBase> ControllPointCollection
        {
            get { return controllPointCollection; }
            set { this.controllPointCollection = value; }
        }
        #endregion

        /// <summary>
        /// タグ要素とReadXml(),WriteXml()からの関数呼び出しとの対応を定義
        /// </summary>
        private class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, EnemyActionExportDataBase>
        {
            /// <summary>
            /// Registers one entry per child tag: the tag name, a lambda that reads the tag into
            /// the instance, and a lambda that writes it from the instance.
            /// </summary>
            public ElementDispatcher()
            {
                Add("ActionId"
                    , (reader, _this) =>
                    {
                        // ToString writes the enum member name and Enum.Parse turns it back; text
                        // that names no member and is not a number makes Enum.Parse throw.
                        _this.ActionId = (GameParameter.EnemyActionID)System.Enum.Parse(typeof(GameParameter.EnemyActionID), reader.ReadString());
                    },
                    (writer, _this) =>
                    {
                        writer.WriteString(_this.ActionId.ToString());
                    });

                Add("AttackCollision"
                    , (reader, _this) =>
                    {
                        // Replaces the whole list with the groups just read, so any groups held
                        // before are dropped.
                        _this.AttackCollision = _this.ReadCollisions(reader);
                    },
                    (writer, _this) =>
                    {
                        _this.WriteCollisions(writer, _this.AttackCollision);
                    });

                Add("HitCollision"
                    , (reader, _this) =>
                    {
                        _this.HitCollision = _this.ReadCollisions(reader);
                    },
                    (writer, _this) =>
                    {
                        _this.WriteCollisions(writer, _this.HitCollision);
                    });

                Add("ControllPointCollection"
                    , (reader, _this) =>
                    {

                        // Reads consecutive EnemyControllPointExportData elements and appends them
                        // to the current list, whereas the collision readers replace theirs; each
                        // control point's ReadXml must move past its element or this loop does not
                        // end.
                        while (reader.IsStartElement("EnemyControllPointExportData"))
                        {
                            var cp = _this.CreateControllPoint();
                            cp.ReadXml(reader);
                            _this.ControllPointCollection.Add(cp);
                        }

                    },
                    (writer, _this) =>
                    {
                        foreach (var controllPoint in _this.ControllPointCollection)
                        {
                            writer.WriteStartElement("EnemyControllPointExportData");
                            controllPoint.WriteXml(writer);
                            writer.WriteEndElement();
                        }
                    });
            }
        }


        public XmlSchema GetSchema()
        {
            // nullを返すことで、生成したXmlが適合するスキーマを要求する自己記述が生成されない
            return null;
        }




        /// <summary>
        /// こいつが呼ばれるときにはもう<EnemyExportData>の開始タグはおわっている
        /// こいつの終了後は、</EnemyExportData>が待っている
        /// Capsule型がわかるように、要素ごとにハンドシェイクしていく
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {
            // Each dispatched handler must advance the reader past its element, or the same
            // element is seen again on every pass.
            while (reader.IsStartElement())
            {
                /**
                 * reader.IsStartElement()でブレークしても、親クラスで使ったreader.ReadXmlが子要素までリーダが到達していることがある。
                 * 一度呼ぶと、Endになってたら次に進まないし、Startなら次に進む。
                 * 
                 * しかし、何か要素を読んで次に進むと、子クラスのReadXmlで再びendはなく、次の要素がStartである、という状態になる。
                 * そうなると、子クラスで一切Readをつかったことなくても、保護に進んでしまい、これは親クラスのEndだととらえてしまう。
                 */
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Leaves the parent's closing tag unread for the caller.
                    return;
                }

                ElementDispatcher.Instance.OnRead(reader, this);
            }
        }

        private List<List<ExportableEnemyCapsuleBase>> ReadCollisions(XmlReader reader)
        {
            List<List<ExportableEnemyCapsuleBase>> collisions = new List<List<ExportableEnemyCapsuleBase>>();
            // Example: a self-closing ArrayOfCapsule followed by an ArrayOfCapsule with two
            // Capsule children gives an outer list of two groups, holding 0 and 2 capsules.
            while (reader.IsStartElement("ArrayOfCapsule"))
            {
                List<ExportableEnemyCapsuleBase> capsules = new List<ExportableEnemyCapsuleBase>();

                // <ArrayOfCapsule /> と空要素ならreader.ReadStartElement("ArrayOfCapsule");を呼ぶとエラー
                if (reader.IsEmptyElement)
                {
                    // Steps over the self-closing tag and stores an empty group, so later groups
                    // keep the same positions they have in the document.
                    reader.Read();
                    collisions.Add(capsules);
                    continue;
                }
                reader.ReadStartElement("ArrayOfCapsule");

                // <ArrayOfCapsule>  </ArrayOfCapsule> と空要素ならreader.ReadEndElement();を呼ぶとエラー
                if (reader.IsEmptyElement)
                {

                    // This check looks at the node just after the opening tag; when that node is
                    // an empty element, the reader steps past it and the group is stored without
                    // running the capsule loop.
                    reader.Read();
                    collisions.Add(capsules);
                    continue;
                }


                while (reader.IsStartElement("Capsule"))
                {
                    var c = CreateCupsule();
                    // The Capsule wrapper tags are consumed here, so the capsule's ReadXml sees
                    // only its inner content.
                    reader.ReadStartElement("Capsule");
                    c.ReadXml(reader);
                    reader.ReadEndElement();

                    capsules.Add(c);
                }


                // Consumes the ArrayOfCapsule end tag after the last Capsule; any other node left
                // here makes this call throw.
                reader.ReadEndElement();
                collisions.Add(capsules);
            }

            return collisions;
        }



        public void WriteXml(XmlWriter writer)
        {
            ElementDispatcher.Instance.OnWrite(writer, this);
        }

        private void WriteCollisions(XmlWriter writer, List<List<ExportableEnemyCapsuleBase>> collisions)
        {
            foreach (List<ExportableEnemyCapsuleBase> capsules in collisions)
            {
                // Writes one ArrayOfCapsule per inner list even when the list is empty, and
                // ReadCollisions reads that back as an empty group, so the group count survives a
                // round trip.
                writer.WriteStartElement("ArrayOfCapsule");

                foreach (ExportableEnemyCapsuleBase capsule in capsules)
                {
                    writer.WriteStartElement("Capsule");
                    capsule.WriteXml(writer);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }


    }
}
