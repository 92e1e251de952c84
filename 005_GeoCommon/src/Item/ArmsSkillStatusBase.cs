/*
 * Base for a weapon skill slot that tracks its level and leaves the id, maximum level, effects and
 * level-up handling to subclasses.
 */
using Geo.Common.Packet;

namespace Geo.Common.Item
{
	public abstract class ArmsSkillStatusBase : IArmsSkillStatus
	{
		public const int    EmptySkillId = 0;

		public const int    MaxSlotNum = 4;

		private byte lv;

		#region Public Member Variables
		public abstract int Id {
			get;
		}

		public byte Level {
			get { return this.lv; }
			private set { this.lv = value; }
		}

		public abstract byte MaxLevel {
			get;
		}

		#region Public Member Variables
		public bool IsEmpty {
			get {
				// Id 0 marks an empty skill slot.
				return Id == EmptySkillId;
			}
		}
		#endregion

		#endregion
		
		#region Constructor and Destructor
		/// <summary>
		/// Copies only the level; Id and MaxLevel come from the subclass.
		/// </summary>
		public ArmsSkillStatusBase(IArmsSkillStatus _status)
			: this(_status.Level)
		{
		}

		public ArmsSkillStatusBase(byte _lv)
		{
			this.Level = _lv;
		}
		#endregion

		#region Public Methods
		public abstract ScriptSettingData[] Invoke(VolatileCondition _condition);

		public void GainLevel(byte _level)
		{
			byte pred_level = Level;

			Level += _level;
			// Example: level 3, max 5 and a gain of 4 give 7, which is capped to 5, and OnLevelUp
			// receives 2; no call is made if the level did not rise.
			if (Level > MaxLevel) {
				Level = MaxLevel;
			}
			
			if (Level > pred_level) {
				byte set_level = (byte)(Level - pred_level);
				OnLevelUp(set_level);
			}
		}

		public abstract void OnLevelUp(byte _level);
		#endregion

		#region Packet
		public ArmsSkillPacket CraetePacket()
		{
			return new ArmsSkillPacket(this);
		}
		#endregion

	}

}
