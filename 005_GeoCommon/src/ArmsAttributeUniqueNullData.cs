/*
 * Null object for unique weapon enhance data. Every attribute property reports 0 and has no
 * setter, while Find and both Set overloads throw NotSupportedException. Callers can read its
 * properties freely, but they must not send it calls through the type-based API.
 */
using System;
using Geo.Common;

namespace Geo.Common
{
	using ArmsAttributeEnhanceType = GameParameter.ArmsAttributeEnhanceType;

	/// <summary>NULL許容型の固有武器能力強化データ.</summary>
	/// <remarks>
	///  値は全て 0 扱い、設定・取得の API は NotSupportedException を投げる.
	/// </remarks>
	public class ArmsAttributeUniqueNullData : IArmsAttributeEnhanceData
	{
		#region APIs
		/// <summary>パラメータ設定(NG).</summary>
		public void Set(ArmsAttributeEnhanceType _type, int _value)		{ throw new NotSupportedException(); }

		/// <summary>設定パラメータ群を設定(NG).</summary>
		public void Set(IArmsAttributeData _data)						{ throw new NotSupportedException(); }

		/// <summary>設定パラメータ取得(NG).</summary>
		public int Find(ArmsAttributeEnhanceType _type)					{ throw new NotSupportedException(); }
		#endregion

		#region FIELDs
		/// <summary>
		/// Shared instance; the class holds no state, so one instance can serve every caller.
		/// </summary>
		public static readonly ArmsAttributeUniqueNullData ConstData = new ArmsAttributeUniqueNullData();
		#endregion

		#region ACCESSORs
		public int PhysicalDefense
		{
			get { return (0); }
		}

		public int Sunder
		{
			get { return (0); }
		}

		public int Crush
		{
			get { return (0); }
		}
		
		public int Pierce
		{
			get { return (0); }
		}
		
		public int Fire
		{
			get { return (0); }
		}

		public int Ice
		{
			get { return (0); }
		}

		public int Thunder
		{
			get { return (0); }
		}

		public int God
		{
			get { return (0); }
		}
		#endregion
	}
}
