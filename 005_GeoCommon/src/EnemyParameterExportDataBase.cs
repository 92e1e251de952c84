/*
 * Reads and writes an enemy parameter record as hand-written XML, kept only for loading the old
 * format. Id and Hp are integer elements, PartsList goes through an XmlSerializer for the parts
 * list, and ActionList is a run of EnemyAction wrapper elements. The inner content of each action
 * is handled by that action's own ReadXml and WriteXml. Subclasses choose the concrete action type
 * through CreateAction, which ReadXml calls once per EnemyAction element. ReadXml expects the
 * order Id, Hp, PartsList, ActionList, so a missing or reordered element makes ReadStartElement
 * throw.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;
using EnemyParts = Geo.Common.ExportableEnemySpeciesParts;

namespace Geo.Common
{
    /// <summary>
    /// TOOLのゲームパラメータエディタと共通のボスパラメータ情報クラスの基底クラス
    /// </summary>
    [System.Obsolete("旧形式からの読み込みのために残しています")]
    public abstract class EnemyParameterExportDataBase: IXmlSerializable
    {
        /**
         * プロパティ
         */
        public int Id { get; set; }

        public int Hp { get; set; }

        public List<EnemyParts> PartsList { get; set; }

        public List<EnemyActionExportDataBase> ActionList { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // No schema is supplied, which is the usual return for IXmlSerializable.
            return null;
        }

        public virtual void ReadXml(System.Xml.XmlReader reader)
        {
            // Both lists are replaced on every read, so reading into an existing object drops its
            // earlier actions.
            PartsList = new List<EnemyParts>();
            ActionList = new List<EnemyActionExportDataBase>();
            

            // The parts list sits inside the PartsList wrapper under the serializer's own root
            // element, which matches what WriteXml writes.
            XmlSerializer serializerParts = new XmlSerializer(typeof(List<EnemyParts>));

            // rootから
            reader.Read();
            { reader.ReadStartElement("Id"); Id = reader.ReadContentAsInt(); reader.ReadEndElement(); }
            { reader.ReadStartElement("Hp"); Hp = reader.ReadContentAsInt(); reader.ReadEndElement(); }
            { reader.ReadStartElement("PartsList"); PartsList = (List<EnemyParts>)serializerParts.Deserialize(reader); reader.ReadEndElement(); }
            {
                reader.ReadStartElement("ActionList");
                // The loop stops at the first child that is not an EnemyAction element, so an
                // ActionList with no actions gives an empty list.
                while (reader.IsStartElement("EnemyAction"))
                {
                    //派生クラスのインスタンスを生成する
                    //いろいろやり方はあると思うが、実装したクラスごとに、こう切り替えるのが手っ取り早いので、
                    //メソッドでそれを与えて、CreateAction()をオーバーライドする
                    EnemyActionExportDataBase action = CreateAction();

                    //シリアライズの変更により余計な要素が増えるので、EnemyActionを読んで、シリアライズ対象を読むという階層になるようにしている。（XmlSerialize()ではなく、自分で記述しているほうでは本来不要）
                    reader.ReadStartElement("EnemyAction");
                    // The action reads only its inner content, because the wrapper tags are
                    // consumed around this call.
                    action.ReadXml(reader);
                    // Consuming the wrapper's end tag puts the next sibling in place for the
                    // IsStartElement check.
                    reader.ReadEndElement();

                    ActionList.Add(action);
                }
                reader.ReadEndElement();
            }
        }

        public virtual void WriteXml( System.Xml.XmlWriter writer)
        {
            // シリアライザカスタマイズしないとき用のシリアライザ
            XmlSerializer serializerParts = new XmlSerializer(typeof(List<EnemyParts>));

            // ルートから
            writer.WriteStartElement("Id");
            writer.WriteString(Id.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Hp");
            writer.WriteString(Hp.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("PartsList");
            // This writes the serializer's root element inside the PartsList wrapper, the same
            // nesting that ReadXml deserializes.
            serializerParts.Serialize(writer, PartsList);
            writer.WriteEndElement();

            writer.WriteStartElement("ActionList");
            foreach (EnemyActionExportDataBase action in ActionList)
            {
                writer.WriteStartElement("EnemyAction");
                // Each action writes only its content inside an EnemyAction wrapper, which mirrors
                // the reading loop.
                action.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
      
        /// <summary>
        /// This is called once per EnemyAction element, and every returned object is added to
        /// ActionList, so it should return a new instance each time.
        /// </summary>
        public abstract EnemyActionExportDataBase CreateAction();
    }
}
