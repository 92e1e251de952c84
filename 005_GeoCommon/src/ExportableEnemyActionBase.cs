/*
 * Describes one enemy action (species, action ID, trigger range, execution and loop settings, a
 * list of action parts and a list of movement control points) and saves it to and loads it from
 * XML through IXmlSerializable. ReadXml and WriteXml hand the child elements to a dispatcher
 * singleton. Its nested ElementDispatcher registers a read handler and a write handler under each
 * element name. Concrete subclasses supply the part and control-point types through the two
 * factory methods, which the list handlers call while reading. The constructor must have run
 * before reading, because the handlers add to the lists and set the members of Range in place.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

using Geo.Common;
using Geo.Common.Enemy;

namespace Geo.Common
{
	///  敵のアクションをまとめたクラス。
	///  ゲームの中で使うものですが、データ化というか、あるものの情報として必要になります
	///  いわゆるアーキタイプ系のゲームシステムで使うため、ゲームの中と関係ないエディタなどで使います

    public abstract class ExportableEnemyActionBase : IXmlSerializable
    {
		private int fldSpeciesId;
		public int SpeciesId
		{
			set{ fldSpeciesId = value;}
			get{ return fldSpeciesId;}
		}

		private GameParameter.EnemyActionID fldActionId;
		public GameParameter.EnemyActionID ActionId
		{
			set{ fldActionId = value;}
			get{ return fldActionId;}
		}

		private List<ExportableEnemyActionPartBase> fldActionPartList;
		public List<ExportableEnemyActionPartBase> ActionPartList
		{
			set{ fldActionPartList = value;}
			get{ return fldActionPartList;}
		}

		private List<EnemyControllPointExportDataBase> fldControllPointCollection;
		public List<EnemyControllPointExportDataBase> ControllPointCollection
		{
			set{ fldControllPointCollection = value;}
			get{ return fldControllPointCollection;}
		}

		private bool fldGuts;
		public bool Guts
		{
			set{ fldGuts = value;}
			get{ return fldGuts;}
		}
		private EnemyRangeData fldRange;
		public EnemyRangeData Range
		{
			set{ fldRange = value;}
			get{ return fldRange;}
		}
		private EnemyRangedActionExecuteType fldExecuteType;
		public EnemyRangedActionExecuteType ExecuteType
		{
			set{ fldExecuteType = value;}
			get{ return fldExecuteType;}
		}
		private EnemyLoopPartType fldLoopPartType;
		public EnemyLoopPartType LoopPartType
		{
			set{ fldLoopPartType = value;}
			get{ return fldLoopPartType;}
		}
		private int fldFixedLoopTimeMilliSec;
		public int FixedLoopTimeMilliSec
		{
			set{ fldFixedLoopTimeMilliSec = value;}
			get{ return fldFixedLoopTimeMilliSec;}
		}

		/// <summary>
		/// The read handlers call these factories once for each EnemyControllPointExportData or
		/// ExportableEnemyActionPart element, so the subclass decides which concrete types are
		/// created. Each returned object then reads its own element.
		/// </summary>
		public abstract EnemyControllPointExportDataBase CreateControllPoint();
		public abstract ExportableEnemyActionPartBase CreateActionPart();

		/// コンストラクタ：
		public ExportableEnemyActionBase()
        {
			// 動作パーツ情報リスト
			ActionPartList = new List<ExportableEnemyActionPartBase>();
			// 移動制御点リスト
			ControllPointCollection = new List<EnemyControllPointExportDataBase>();
			// Range is created here because the range handlers assign its members instead of
			// replacing it. If Range is later set to null, reading a RangeHeight, RangeRadius or
			// similar element throws.
			Range = new EnemyRangeData();
        }

        /// Serializer用
        public XmlSchema GetSchema()
        {
            // Returning null follows the IXmlSerializable convention; no schema is supplied.
            return null;
        }

        /// xmlからの読み込み
        public void ReadXml(XmlReader reader)
        {
            // ReadXml consumes the ExportableEnemyAction wrapper itself, but WriteXml writes only
            // the children, so the caller must write that wrapper.
            reader.ReadStartElement("ExportableEnemyAction");
            // Each OnRead call must move the reader past the element it handles, or this loop
            // cannot advance. The loop ends at the first node that is not a start element, such as
            // the closing wrapper tag.
            while (reader.IsStartElement())
            {
                if (XmlNodeType.EndElement == reader.NodeType)
                {
                    break;
                }
                XmlElementDispatcher<ElementDispatcher, ExportableEnemyActionBase>.Instance.OnRead(reader, this);
            }
            // Consumes the closing tag, which leaves the reader just after this action.
            reader.ReadEndElement();
        }
        /// xmlへの書き出し
        public void WriteXml(XmlWriter writer)
        {
            // All output comes from the write handlers registered in ElementDispatcher, so a new
            // property needs an Add call there with a matching reader and writer.
            XmlElementDispatcher<ElementDispatcher, ExportableEnemyActionBase>.Instance.OnWrite(writer, this);
        }
		/// 書き込みと読み込みを取り扱う。すべてこれを通すようにしてしまう
		class ElementDispatcher : XmlElementDispatcher<ElementDispatcher, ExportableEnemyActionBase>
		{
			/// <summary>
			/// Each Add pairs an element name with a read lambda and a write lambda. The text the
			/// writer produces must be text the reader accepts, or saved data will not load back.
			/// </summary>
			public ElementDispatcher()
			{
				Add("SpeciesId",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.SpeciesId = reader.ReadContentAsInt();
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString(_this.SpeciesId.ToString());
				});
				Add("ActionId",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					// Enums are stored by member name: ToString writes the identifier and
					// Enum.Parse maps it back. An unknown or renamed member name makes Enum.Parse
					// throw, so renaming an enum member breaks files saved earlier.
					_this.ActionId = (GameParameter.EnemyActionID)System.Enum.Parse(typeof(GameParameter.EnemyActionID), reader.ReadString());
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString((_this.ActionId).ToString());
				});
				Add("RangeHeight",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.Range.Height = reader.ReadContentAsFloat();
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					// XmlConvert writes XML number format, which is what ReadContentAsFloat
					// expects regardless of the current culture.
					writer.WriteString(XmlConvert.ToString(_this.Range.Height));
				});
				Add("RangeMinHeight",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.Range.MinHeight = reader.ReadContentAsFloat();
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString(XmlConvert.ToString(_this.Range.MinHeight));
				});
				Add("RangeRadius",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.Range.Radius = reader.ReadContentAsFloat();
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString(XmlConvert.ToString(_this.Range.Radius));
				});
				Add("RangeDirection",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.Range.Direction = reader.ReadContentAsFloat();
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString(XmlConvert.ToString(_this.Range.Direction));
				});
				Add("RangeAngle",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.Range.Angle = reader.ReadContentAsFloat();
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString(XmlConvert.ToString(_this.Range.Angle));
				});
				Add("RangeInfinity",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					// bool.ToString writes True or False, and bool.Parse accepts these in any
					// letter case.
					_this.Range.Infinity = bool.Parse(reader.ReadString());
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString(_this.Range.Infinity.ToString());
				});
				Add("Guts",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.Guts = bool.Parse(reader.ReadString());
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString(_this.Guts.ToString());
				});
				Add("ExecuteType",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.ExecuteType = (EnemyRangedActionExecuteType)System.Enum.Parse(typeof(EnemyRangedActionExecuteType), reader.ReadString());
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString((_this.ExecuteType).ToString());
				});
				Add("LoopPartType",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					_this.LoopPartType = (EnemyLoopPartType)System.Enum.Parse(typeof(EnemyLoopPartType), reader.ReadString());
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString((_this.LoopPartType).ToString());
				});
				Add("FixedLoopTimeMilliSec",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					// Read with int.Parse on the element text, unlike SpeciesId, which uses
					// ReadContentAsInt.
					_this.FixedLoopTimeMilliSec = int.Parse(reader.ReadString());
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					writer.WriteString(_this.FixedLoopTimeMilliSec.ToString());
				});
				Add("ActionPartList",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					// Reads consecutive ExportableEnemyActionPart elements and stops at the first
					// element with another name. Each part's ReadXml must consume its whole
					// element, including the closing tag, for the loop to advance. Parts are
					// appended to whatever ActionPartList already holds.
					while(reader.IsStartElement("ExportableEnemyActionPart"))
					{
						ExportableEnemyActionPartBase part = _this.CreateActionPart();
						part.ReadXml(reader);
						_this.ActionPartList.Add(part);
					}
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					// The ExportableEnemyActionPart wrapper is written here, with the same name
					// the read loop checks for, so the part writes only its content.
					foreach(ExportableEnemyActionPartBase part in _this.ActionPartList)
					{
						writer.WriteStartElement("ExportableEnemyActionPart");
						part.WriteXml(writer);
						writer.WriteEndElement();
					}
				});
				Add("ControllPointCollection",(XmlReader reader, ExportableEnemyActionBase _this)=>
				{
					// Follows the same pattern as ActionPartList, with
					// EnemyControllPointExportData elements built by CreateControllPoint.
					while(reader.IsStartElement("EnemyControllPointExportData"))
					{
						EnemyControllPointExportDataBase part = _this.CreateControllPoint();
						part.ReadXml(reader);
						_this.ControllPointCollection.Add(part);
					}
				},
				(XmlWriter writer, ExportableEnemyActionBase _this)=>
				{
					foreach(EnemyControllPointExportDataBase part in _this.ControllPointCollection)
					{
						writer.WriteStartElement("EnemyControllPointExportData");
						part.WriteXml(writer);
						writer.WriteEndElement();
					}
				});
			}
		}
    }
}
