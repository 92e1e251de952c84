/*
 * Holds one enemy collision capsule (center, direction, height, radius and the enemy part it
 * belongs to) and writes it to and reads it from XML as five child elements in a fixed order.
 * Center and Direction are vectors that serialize themselves inside their own wrapper elements.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

using Geo.Common;
using Geo.Common.Enemy;

namespace Geo.Common
{
	///  コリジョンのデータ。ゲームの中で使うものですが、データ化というか、あるものの情報として必要になります
	///  いわゆるアーキタイプ系のゲームシステムで使うため、ゲームの中と関係ないエディタなどで使います

    public class ExportableEnemyCapsuleBase : IEnemyCapsule, IXmlSerializable
    {
		/// コリジョンのデータ
		private IVector3 fldCenter;
		public IVector3 Center
		{
			set{ fldCenter = value;}
			get{ return fldCenter;}
		}
		private IVector3 fldDirection;
		public IVector3 Direction
		{
			set{ fldDirection = value;}
			get{ return fldDirection;}
		}
		private float fldHeight;
		public float Height
		{
			set{ fldHeight = value;}
			get{ return fldHeight;}
		}
		private float fldRadius;
		public float Radius
		{
			set{ fldRadius = value;}
			get{ return fldRadius;}
		}
		private EnemyPartsId fldPartsId;
		public EnemyPartsId PartsId
		{
			set{ fldPartsId = value;}
			get{ return fldPartsId;}
		}
		///シリアライズ用
		public XmlSchema GetSchema()
		{
			return null;
		}
		///読み込み
		public void ReadXml(XmlReader reader)
		{
			// The elements must appear exactly in the order WriteXml emits them: Center,
			// Direction, Radius, Height, PartsId. ReadStartElement throws on any other name.
			// Center and Direction are read into the existing objects, so both must be set before
			// ReadXml is called.
			reader.ReadStartElement("Center");
			Center.ReadXml(reader);
			reader.ReadEndElement();
			reader.ReadStartElement("Direction");
			Direction.ReadXml(reader);
			reader.ReadEndElement();
			reader.ReadStartElement("Radius");
			Radius = reader.ReadContentAsFloat();
			reader.ReadEndElement();
			reader.ReadStartElement("Height");
			Height = reader.ReadContentAsFloat();
			reader.ReadEndElement();
			reader.ReadStartElement("PartsId");
			// PartsId is stored by enum member name, as ToString writes it in WriteXml, so an
			// unknown name throws here.
			PartsId = (EnemyPartsId)System.Enum.Parse(typeof(EnemyPartsId), reader.ReadContentAsString());
			reader.ReadEndElement();
		}
		///書き込み
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Center");
			Center.WriteXml(writer);
			writer.WriteEndElement();
			writer.WriteStartElement("Direction");
			Direction.WriteXml(writer);
			writer.WriteEndElement();
			writer.WriteStartElement("Radius");
			// Radius and Height are written with XmlConvert so that ReadContentAsFloat reads
			// them back regardless of the current culture.
			writer.WriteString(XmlConvert.ToString(Radius));
			writer.WriteEndElement();
			writer.WriteStartElement("Height");
			writer.WriteString(XmlConvert.ToString(Height));
			writer.WriteEndElement();
			writer.WriteStartElement("PartsId");
			writer.WriteString(PartsId.ToString());
			writer.WriteEndElement();
		}
    }
}
