/*
 * Holds one active buff row as read-only fields. The script id and its two arguments are wrapped
 * into a ScriptSettingData whose last two arguments are null, and the three offset columns become
 * the EffectOffset vector.
 */
using UnityEngine;
using Geo.Common;
using Geo.MasterData;

public class ActiveBuffMaster {
	//Enum Const

	//Const Class


	//Public Var
	public readonly int BuffType;
	public readonly ScriptSettingData ScriptSetting;
	public readonly int IconId;
	public readonly int NameId;
	public readonly int TextId;
	public readonly int RemainTimeSec;
	public readonly string EffectName;
	public readonly UnityEngine.Vector3 EffectOffset;

	//Private Var

	
	//Events & Delegates

	
	//Public Method
	public ActiveBuffMaster( ActiveBuffData _data )
	{
		BuffType = _data.BuffTypeId;
		ScriptSetting = new ScriptSettingData(
			_data.ScriptId,
			_data.ScriptArg1,
			_data.ScriptArg2,
			null,
			null
			);
		IconId = _data.IconId;
		NameId = _data.NameId;
		TextId = _data.TextId;
		RemainTimeSec = _data.RemainTimeSec;
		EffectName = _data.EffectId;
		EffectOffset = new Vector3(_data.EffectOffsetX, _data.EffectOffsetY, _data.EffectOffsetZ);
	}
}
