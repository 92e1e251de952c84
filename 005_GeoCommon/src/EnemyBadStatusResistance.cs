/*
 * Holds an enemy's resistance settings for six bad-status effects and round-trips them through
 * XML. Four effects use SimpleElement, which holds a default and a gain integer. Two use
 * LifeTimedElement, which adds a float lifetime. Each class implements IXmlSerializable by handing
 * reading and writing to a private ElementDispatcher that registers a read delegate and a write
 * delegate per child element name. The outer dispatcher forwards each effect element to that
 * effect's own ReadXml/WriteXml, so parsing recurses one level.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Geo.Common
{
	/// <summary>
	/// 敵の状態異常耐性
	/// </summary>
	public class EnemyBadStatusResistance : IXmlSerializable
	{
		/// <summary>
		/// 毒
		/// </summary>
		public SimpleElement Venom { get; set; }

		/// <summary>
		/// 硬直
		/// </summary>
		public SimpleElement Hold { get; set; }

		/// <summary>
		/// 沈黙
		/// </summary>
		public SimpleElement Silence { get; set; }

		/// <summary>
		/// 防御力ダウン
		/// </summary>
		public SimpleElement DefenseDown { get; set; }

		/// <summary>
		/// 朦朧
		/// </summary>
		public LifeTimedElement Stun { get; set; }

		/// <summary>
		/// いきどおり
		/// </summary>
		public LifeTimedElement Anger { get; set; }


		/// <summary>
		/// Every effect starts as a fresh element with the nested classes' defaults, so ReadXml
		/// fills existing objects instead of creating them. An effect whose element is absent from
		/// the XML keeps those defaults.
		/// </summary>
		public EnemyBadStatusResistance()
		{
			Venom = new SimpleElement();
			Hold = new SimpleElement();
			Silence = new SimpleElement();
			DefenseDown = new SimpleElement();
			Anger = new LifeTimedElement();
			Stun = new LifeTimedElement();
		}

		/// <summary>
		/// Makes a deep copy: each element is cloned, not shared. A null original, or a null effect
		/// property on it, throws NullReferenceException.
		/// </summary>
		public EnemyBadStatusResistance(EnemyBadStatusResistance original)
		{
			Venom = original.Venom.Clone();
			Hold = original.Hold.Clone();
			Silence = original.Silence.Clone();
			DefenseDown = original.DefenseDown.Clone();
			Anger = original.Anger.Clone();
			Stun = original.Stun.Clone();
		}


		/// <summary>
		/// No schema is supplied; null is the usual return for IXmlSerializable.
		/// </summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// Reads child elements until the current content node is no longer a start tag, such
			// as the parent's end tag. Each OnRead call must move the reader past the element it
			// handles, or this loop would not advance.
			while (reader.IsStartElement())
			{
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
				XmlElementDispatcher<ElementDispatcher, EnemyBadStatusResistance>.Instance.OnRead(reader, this);
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlElementDispatcher<ElementDispatcher, EnemyBadStatusResistance>.Instance.OnWrite(writer, this);
		}


		internal EnemyBadStatusResistance Clone()
		{
			return new EnemyBadStatusResistance(this);
		}

		private class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, EnemyBadStatusResistance>
		{
			public ElementDispatcher()
				: base()
			{
				// Each registration pairs an element name with read and write delegates that
				// forward to the nested element's own ReadXml/WriteXml, so the effect property
				// must be non-null whenever the dispatcher runs.
				Add("Venom",
					(reader, _this) => _this.Venom.ReadXml(reader),
					(writer, _this) => _this.Venom.WriteXml(writer));
				Add("Hold",
					(reader, _this) => _this.Hold.ReadXml(reader),
					(writer, _this) => _this.Hold.WriteXml(writer));
				Add("Silence",
					(reader, _this) => _this.Silence.ReadXml(reader),
					(writer, _this) => _this.Silence.WriteXml(writer));
				Add("DefenseDown",
					(reader, _this) => _this.DefenseDown.ReadXml(reader),
					(writer, _this) => _this.DefenseDown.WriteXml(writer));
				Add("Anger",
					(reader, _this) => _this.Anger.ReadXml(reader),
					(writer, _this) => _this.Anger.WriteXml(writer));
				Add("Stun",
					(reader, _this) => _this.Stun.ReadXml(reader),
					(writer, _this) => _this.Stun.WriteXml(writer));
			}
		}

		/// <summary>
		/// Holds resistance data for an effect with no duration: two integers, both 1 when built by
		/// the parameterless constructor.
		/// </summary>
		public class SimpleElement : IXmlSerializable
		{
			private Int32 defaultValue;
			private Int32 gainValue;

			public Int32 DefaultValue
			{
				get { return defaultValue; }
				set { defaultValue = value; }
			}

			public Int32 GainValue
			{
				get { return gainValue; }
				set { gainValue = value; }
			}


			public SimpleElement()
				: this(1, 1)
			{
			}

			public SimpleElement(Int32 _default, Int32 _gain)
			{
				DefaultValue = _default;
				GainValue = _gain;
			}


			public XmlSchema GetSchema()
			{
				return null;
			}

			public void ReadXml(XmlReader reader)
			{
				while (reader.IsStartElement())
				{
					if (reader.NodeType == XmlNodeType.EndElement)
						break;
					XmlElementDispatcher<ElementDispatcher, SimpleElement>.Instance.OnRead(reader, this);
				}
			}

			public void WriteXml(XmlWriter writer)
			{
				XmlElementDispatcher<ElementDispatcher, SimpleElement>.Instance.OnWrite(writer, this);
			}


			/// <summary>
			/// Returns a new instance with the same two Int32 values, so the copy shares no state
			/// with this one.
			/// </summary>
			public SimpleElement Clone()
			{
				return new SimpleElement(DefaultValue, GainValue);
			}

			private class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, SimpleElement>
			{
				public ElementDispatcher()
					: base()
				{
					Add("DefaultValue",
						(reader, _this) =>
						{
							// ReadContentAsInt parses the text as an XML integer, so text such as
							// 1.5 raises an exception instead of being rounded.
							_this.DefaultValue = reader.ReadContentAsInt();
						},
						(writer, _this) =>
						{
							writer.WriteString(_this.DefaultValue.ToString());
						});
					Add("GainValue",
						(reader, _this) =>
						{
							_this.GainValue = reader.ReadContentAsInt();
						},
						(writer, _this) =>
						{
							writer.WriteString(_this.GainValue.ToString());
						});
				}
			}
		}

		/// <summary>
		/// Works like SimpleElement with an added float LifeTime; the parameterless constructor
		/// gives 1, 1 and 1.0.
		/// </summary>
		public class LifeTimedElement : IXmlSerializable
		{
			private Int32 defaultValue;
			private Int32 gainValue;
			private float lifeTime;

			public Int32 DefaultValue
			{
				get { return defaultValue; }
				set { defaultValue = value; }
			}

			public Int32 GainValue
			{
				get { return gainValue; }
				set { gainValue = value; }
			}

			public float LifeTime
			{
				get { return lifeTime; }
				set { lifeTime = value; }
			}


			public LifeTimedElement()
				: this(1, 1, 1f)
			{
			}

			public LifeTimedElement(Int32 _defaultValue, Int32 _gainValue, float _lifeTime)
			{
				DefaultValue = _defaultValue;
				GainValue = _gainValue;
				LifeTime = _lifeTime;
			}


			public XmlSchema GetSchema()
			{
				return null;
			}

			public void ReadXml(XmlReader reader)
			{
				while (reader.IsStartElement())
				{
					if (reader.NodeType == XmlNodeType.EndElement)
						break;
					XmlElementDispatcher<ElementDispatcher, LifeTimedElement>.Instance.OnRead(reader, this);
				}
			}

			public void WriteXml(XmlWriter writer)
			{
				XmlElementDispatcher<ElementDispatcher, LifeTimedElement>.Instance.OnWrite(writer, this);
			}


			public LifeTimedElement Clone()
			{
				return new LifeTimedElement(DefaultValue, GainValue, LifeTime);
			}

			private class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, LifeTimedElement>
			{
				public ElementDispatcher()
					: base()
				{
					Add("DefaultValue",
						(reader, _this) =>
						{
							_this.DefaultValue = reader.ReadContentAsInt();
						},
						(writer, _this) =>
						{
							writer.WriteString(_this.DefaultValue.ToString());
						});
					Add("GainValue",
						(reader, _this) =>
						{
							_this.GainValue = reader.ReadContentAsInt();
						},
						(writer, _this) =>
						{
							writer.WriteString(_this.GainValue.ToString());
						});
					Add("LifeTime",
						(reader, _this) =>
						{
							_this.LifeTime = reader.ReadContentAsFloat();
						},
						(writer, _this) =>
						{
							// XmlConvert.ToString writes the float in invariant XML form, so 0.5
							// stays "0.5" under any culture, and ReadContentAsFloat parses it
							// back.
							writer.WriteString(XmlConvert.ToString(_this.LifeTime));
						});
				}
			}
		}
	}
}
