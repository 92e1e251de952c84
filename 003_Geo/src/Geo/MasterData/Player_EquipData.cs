/*
 * Holds one row of the player equipment table from "Player_EquipData.txt" and serves it through
 * the item and equipment interfaces. The stack properties return fixed constants, so every
 * equipment entry counts as a single stack that does not grow. The bundled properties build a new
 * value object from the flat columns on every read. As a result each access allocates, and
 * changing the returned object does not write back into the row.
 */
using System;
using Geo.Common;
using Geo.Common.Item;

/// <summary>
/// ユーザーマスターデータローダー
/// entityのデータをアップデートしたら必ず自動生成してください
/// 
/// </summary>
namespace Geo.MasterData
{
	[System.Serializable]
	public class Player_EquipData : IEquipMasterData, IItemMasterData
    {

        public Player_EquipData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "Player_EquipData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string			MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }


		/// <summary>
		/// MaxStack, LimitMaxStack and GarageMaxStack return 1. StackGainRate returns 0, widened to
		/// 0f.
		/// </summary>
		public static readonly int		EQUIP_ITEM_IS_NON_STACK = 1;
		public static readonly int		EQUIP_ITEM_IS_NOT_GAIN_STACK = 0;



		public int ItemMasterID { get ; set ; }
		public int NameID { get ; set ; }
		public bool IsImplement { get ; set ; }
		public string ModelID { get ; set ; }
		public int TrailGradationID { get ; set ; }
		/// <summary>
		/// ItemType, ArmsCategory and ArmsFormCategory are read straight into GameParameter enum
		/// types.
		/// </summary>
		public Geo.Common.GameParameter.ItemType ItemType { get ; set ; }
		public Geo.Common.GameParameter.ArmsCategory ArmsCategory { get ; set ; }
		public Geo.Common.GameParameter.ArmsFormCategory ArmsFormCategory { get ; set ; }
		public byte Rarity { get ; set ; }
		public bool IsBilling { get ; set ; }
		public bool IsDisposable { get ; set ; }
		public bool IsNotSell { get ; set ; }
		public int BuyPrice { get ; set ; }
		public int SellPrice { get ; set ; }
		/// <summary>
		/// DefaultDurability and MaxDurability are passed together into ArmsDurability.
		/// </summary>
		public int DefaultDurability { get ; set ; }
		public int MaxDurability { get ; set ; }
		public int RepairPrice { get ; set ; }
		/// <summary>
		/// Inside ArmsAttribute, Sunder, Crush and Pierce feed the physical status. Fire through
		/// God feed the attribute status, and Venom through DefenceDown feed the debuff status.
		/// </summary>
		public int Sunder { get ; set ; }
		public int Crush { get ; set ; }
		public int Pierce { get ; set ; }
		public int Fire { get ; set ; }
		public int Ice { get ; set ; }
		public int Thunder { get ; set ; }

		public int God { get ; set ; }

		public int Venom { get ; set ; }
		public int Hold { get ; set ; }
		public int Bind { get ; set ; }
		public int DefenceDown { get ; set ; }

        /// <summary>
        /// The max-enhance values are shorts, so they hold -32768 to 32767.
        /// MaxArmsEnhanceAttributeData takes them with physical defense placed between pierce and
        /// fire.
        /// </summary>
        public short MaxEnhanceSunder { get ; set ; }
		public short MaxEnhanceCrush { get ; set ; }
		public short MaxEnhancePierce { get ; set ; }
		public short MaxEnhanceFire { get ; set ; }
		public short MaxEnhanceIce { get ; set ; }
		public short MaxEnhanceThunder { get ; set ; }

		public short MaxEnhanceGod { get ; set ; }
		/// <summary>
		/// InheritanceArmsSkill pairs the inheritance skill id with its level.
		/// </summary>
		public int InheritanceArmsSkillId { get ; set ; }
		public byte InheritanceArmsSkillLv { get ; set ; }
		/// <summary>
		/// No property here bundles the four numbered skill slots, so each must be read by its
		/// suffix.
		/// </summary>
		public int ArmsSkillID1 { get ; set ; }
		public byte ArmsSkillLv1 { get ; set ; }
		public int ArmsSkillID2 { get ; set ; }
		public byte ArmsSkillLv2 { get ; set ; }
		public int ArmsSkillID3 { get ; set ; }
		public byte ArmsSkillLv3 { get ; set ; }
		public int ArmsSkillID4 { get ; set ; }
		public byte ArmsSkillLv4 { get ; set ; }
		public int ActionUniqueOP { get ; set ; }
		public int HelpTxtID { get ; set ; }
		/// <summary>
		/// Passed into ArmsAttribute alongside the three status objects.
		/// </summary>
		public int PhysicalDefense { get ; set ; }

		public short MaxEnhancePhysicalDefense { get ; set ; }
		public int SlotCost { get ; set ; }
		public Geo.Common.GameParameter.PredatorUnitsSlotLimitType PredatorUnitsSlotLimitType { get ; set ; }
		public int PredatorUnitsHpCorrect { get ; set ; }
		public int BulletEditID { get ; set ; }
		public Geo.Common.GameParameter.GenderType TargetGender { get ; set ; }
		public Geo.Common.GameParameter.AvatarType AvatarTypeID { get ; set ; }

		/// <summary>
		/// UniqueArmsSkill pairs this id with UniqueArmsSkillLv.
		/// </summary>
		public int UniqueArmsSkillId { get ; set ; }

		public byte UniqueArmsSkillLv { get ; set ; }




		/// <summary>
		/// Each of the four stack properties returns a fixed constant instead of a column, so
		/// equipment stays at one per stack.
		/// </summary>
		public int MaxStack
		{
			get
			{
				return	EQUIP_ITEM_IS_NON_STACK;
			}
		}

		public float StackGainRate
		{
			get
			{
				return	EQUIP_ITEM_IS_NOT_GAIN_STACK;
			}
		}

		public int LimitMaxStack
		{
			get
			{
				return	EQUIP_ITEM_IS_NON_STACK;
			}
		}

		public int GarageMaxStack
		{
			get
			{
				return	EQUIP_ITEM_IS_NON_STACK;
			}
		}


		/// <summary>
		/// 耐久度パラメータ
		/// </summary>
		public ArmsDurabilityMasterData ArmsDurability{get { return new ArmsDurabilityMasterData( DefaultDurability, MaxDurability ); }}

		/// <summary>
		/// 物理ステータス
		/// </summary>
		PhysicalAttributeStatusData	PhysicalStatus{get{ return new PhysicalAttributeStatusData( Sunder, Crush, Pierce ); }}

		/// <summary>
		/// 属性ステータス
		/// </summary>
		AttributeStatusData	AttributeStatus{get{ return new AttributeStatusData( Fire, Ice, Thunder, God ); }}

		/// <summary>
		/// 状態異常攻撃力ステータス
		/// </summary>
		DebuffAttributeStatusData	DebuffAttributeStatus{get{ return new DebuffAttributeStatusData( Venom, Hold, Bind, DefenceDown ); }}

		/// <summary>
		/// 武器の攻撃力パラメータ
		/// </summary>
		public ArmsAttribute ArmsAttribute{ get { return new ArmsAttribute( PhysicalStatus, PhysicalDefense, AttributeStatus, DebuffAttributeStatus ); } }

		/// <summary>
		/// 武器の最大強化時増減パラメータ
		/// </summary>
		public ArmsAttributeEnhanceMasterData MaxArmsEnhanceAttributeData{ get { return new ArmsAttributeEnhanceMasterData( MaxEnhanceSunder, MaxEnhanceCrush, MaxEnhancePierce, MaxEnhancePhysicalDefense, MaxEnhanceFire, MaxEnhanceIce, MaxEnhanceThunder, MaxEnhanceGod ); } }

		/// <summary>
		/// Builds a new ArmsSkillStatus on each read from the inheritance id and level columns.
		/// </summary>
		public ArmsSkillStatus InheritanceArmsSkill{ get { return new ArmsSkillStatus( InheritanceArmsSkillId, InheritanceArmsSkillLv ); } }

		public ArmsSkillStatus UniqueArmsSkill{ get { return new ArmsSkillStatus( UniqueArmsSkillId, UniqueArmsSkillLv ); } }
	}
}
