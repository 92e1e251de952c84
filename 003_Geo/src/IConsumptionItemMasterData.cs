using UnityEngine;
using Geo;
using Geo.Common;

public interface IConsumptionItemMasterData : IItemMasterData
{
	/// <summary>
	/// Intelligence needed to use the item, compared in ItemSelectMenu against the player's total
	/// intelligence.
	/// </summary>
	int EnableInt { get; }

	/// <summary>
	/// アイコンID
	/// </summary>
	int		IconID		{ get; }

	/// <summary>
	/// 使用したときの効果
	/// </summary>
	ScriptSettingData[] ScriptSettings { get; }

	/// <summary>
	/// 使用時モーションID
	/// </summary>
	int		MotionID	{ get; }

	/// <summary>
	/// 使用時エフェクトID
	/// </summary>
	int		EffectID	{ get; }

	/// <summary>
	/// 特殊効果ID
	/// </summary>
	int		ScriptID	{ get; }
}
