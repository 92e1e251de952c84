/*
 * Describes one row of the player basic-action table. MASTER_FILE_NAME joins the base name and
 * extension into "PlayerBasicActionData.txt". Each instance carries one row's values through
 * public setters after the parameterless constructor creates it, so a loader can create a row and
 * then fill it.
 */
using System;
using Geo.Common;
/// <summary>
/// ユーザーマスターデータローダー
/// entityのデータをアップデートしたら必ず自動生成してください
/// 
/// </summary>
namespace Geo.MasterData
{
	[System.Serializable]
	public class PlayerBasicActionData
	{
		public PlayerBasicActionData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "PlayerBasicActionData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int ArmsID { get ; set ; }
		/// <summary>
		/// Read directly as an ActionControl.ACTIONS enum value rather than a plain int.
		/// </summary>
		public ActionControl.ACTIONS ActionID { get ; set ; }
		public int ComboCount { get ; set ; }
		public int NeedST { get ; set ; }
		/// <summary>
		/// InputStartTime and InputEndTime are a pair of float times for the input window; nothing
		/// here sets a unit or checks their order.
		/// </summary>
		public float InputStartTime { get ; set ; }
		public float InputEndTime { get ; set ; }
		public float MotionSpeed { get ; set ; }
		public float CrossFadeSpan { get ; set ; }
		/// <summary>
		/// Each TimingTo* property is an independent float column, and none is checked against the
		/// others here.
		/// </summary>
		public float TimingToComboA { get ; set ; }
		public float TimingToComboB { get ; set ; }
		public float TimingToAirComboA { get ; set ; }
		public float TimingToAirComboB { get ; set ; }
		public float TimingToStepA { get ; set ; }
		public float TimingToStepB { get ; set ; }
		public float TimingToBladeUnique { get ; set ; }
		public float TimingToGuard { get ; set ; }
		public float TimingToAirGuard { get ; set ; }
		public float TimingToStepAvoidance { get ; set ; }
		public float TimingToAirStep { get ; set ; }
		public float TimingToComboEat { get ; set ; }
		public float TimingToChargeEat { get ; set ; }
		public float TimingToJump { get ; set ; }
		public float TimingAdvanced { get ; set ; }
		public float TimingToBoostRush { get ; set ; }
		public float TimingToBoostDrive { get ; set ; }
		public float TimingToBoostFinish { get ; set ; }
		public float TimingToImpulseEdge { get ; set ; }
		public float TimingToRollingAvoidance { get ; set ; }
	}
}
