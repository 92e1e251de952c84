/*
 * Mutable bag of bullet attack values: crush, pierce, four elements, bad-status rate and heal. It
 * can start empty or as a copy of any IBulletAttackBattleStatus, and callers then adjust it
 * through the public setters. Sunder always reads 0, has no setter and is not copied by the
 * copying constructor.
 */
using System;

namespace Geo.Common
{
	using PhysicsAttribute = GameParameter.PhysicsAttribute;
	using AttributeType = GameParameter.AttributeType;

	/// <summary>ダメージ計算ストリームのパラメータ.</summary>
	public class BulletDamageStreamParameter : IBulletAttackBattleStatus
	{
		#region FIELDs
		/// <summary>
		/// All fields start at 0, so a default-constructed parameter deals no damage of any kind
		/// until values are set.
		/// </summary>
		private int m_crush_ = 0;												//	打撃
		private int m_pierce_ = 0;												//	貫撃
		private int m_fire_ = 0;												//	炎撃
		private int m_ice_ = 0;													//	氷撃
		private int m_thunder_ = 0;												//	雷撃
		private int m_god_ = 0;													//	陰撃
		private int m_bad_status_rate_ = 0;										//	状態変化発生率
		private int m_heal_ = 0;										//	回復
		#endregion

		#region ACCESSORs
		[Obsolete("使用しません")]
		public int Sunder { get { return (0); } }

		public int Crush {
			get { return m_crush_; }
			set { m_crush_ = value; }
		}

		public int Pierce {
			get { return m_pierce_; }
			set { m_pierce_ = value; }
		}

		public int Fire {
			get { return m_fire_; }
			set { m_fire_ = value; }
		}

		public int Ice {
			get { return m_ice_; }
			set { m_ice_ = value; }
		}

		public int Thunder {
			get { return m_thunder_; }
			set { m_thunder_ = value; }
		}

		public int God {
			get { return m_god_; }
			set { m_god_ = value; }
		}

		public int BadStatusRate {
			get { return m_bad_status_rate_; }
			set { m_bad_status_rate_ = value; }
		}
		public int Heal {
			get { return m_heal_; }
			set { m_heal_ = value; }
		}
		#endregion


		/// <summary>コンストラクタ.</summary>
		public BulletDamageStreamParameter()
		{
		}

		/// <summary>コンストラクタ.</summary>
		public BulletDamageStreamParameter(IBulletAttackBattleStatus _base)
		{
			// Copies every value except Sunder from _base, which must be non-null; all values are
			// ints, so later edits to either object do not affect the other.
			m_crush_					= _base.Crush;
			m_pierce_					= _base.Pierce;
			m_fire_						= _base.Fire;
			m_ice_						= _base.Ice;
			m_thunder_					= _base.Thunder;
			m_god_						= _base.God;
			m_bad_status_rate_			= _base.BadStatusRate;
			m_heal_						= _base.Heal;
		}
	}
}
