/*
 * Maps situation ids to voice ids for one voice type. The constructor puts a 0 entry first and
 * then copies the 84 situation columns, so situation n sits at index n. GetVoiceId returns that
 * entry. It returns 0 for an id outside the array, and for any id when the instance was built from
 * null, because the array then stays null and voiceTypeId stays 0.
 */
using UnityEngine;
using System.Collections.Generic;

using Geo.Common;
using Geo.MasterData;

public class PlayerActionVoiceMaster
{
	//Enum Const

	//Const Class
	private const int	INVALID_VOICE_ID	= 0;
	/// <summary>
	/// After construction it holds 85 entries: the 0 placeholder, then situations 1 to 84.
	/// </summary>
	private int[]	array_voice_id;


	//Public Method
	public PlayerActionVoiceMaster( PlayerActionVoiceData _loaded_data )
	{
		// Null data leaves the array null and voiceTypeId at 0, so every later lookup returns 0.
		if( null == _loaded_data )
			return;

		this.voiceTypeId = _loaded_data.voiceTypeId;

		List<int> id_list	= new List<int>();
		// This placeholder makes the index equal the situation number, e.g. situation_1 lands at
		// index 1.
		id_list.Add( INVALID_VOICE_ID );

		// The add order defines the mapping. Reordering or removing a line shifts every later
		// situation to the wrong voice.
		id_list.Add( _loaded_data.situation_1 );
		id_list.Add( _loaded_data.situation_2 );
		id_list.Add( _loaded_data.situation_3 );
		id_list.Add( _loaded_data.situation_4 );
		id_list.Add( _loaded_data.situation_5 );
		id_list.Add( _loaded_data.situation_6 );
		id_list.Add( _loaded_data.situation_7 );
		id_list.Add( _loaded_data.situation_8 );
		id_list.Add( _loaded_data.situation_9 );
		id_list.Add( _loaded_data.situation_10 );
		id_list.Add( _loaded_data.situation_11 );
		id_list.Add( _loaded_data.situation_12 );
		id_list.Add( _loaded_data.situation_13 );
		id_list.Add( _loaded_data.situation_14 );
		id_list.Add( _loaded_data.situation_15 );
		id_list.Add( _loaded_data.situation_16 );
		id_list.Add( _loaded_data.situation_17 );
		id_list.Add( _loaded_data.situation_18 );
		id_list.Add( _loaded_data.situation_19 );
		id_list.Add( _loaded_data.situation_20 );
		id_list.Add( _loaded_data.situation_21 );
		id_list.Add( _loaded_data.situation_22 );
		id_list.Add( _loaded_data.situation_23 );
		id_list.Add( _loaded_data.situation_24 );
		id_list.Add( _loaded_data.situation_25 );
		id_list.Add( _loaded_data.situation_26 );
		id_list.Add( _loaded_data.situation_27 );
		id_list.Add( _loaded_data.situation_28 );
		id_list.Add( _loaded_data.situation_29 );
		id_list.Add( _loaded_data.situation_30 );
		id_list.Add( _loaded_data.situation_31 );
		id_list.Add( _loaded_data.situation_32 );
		id_list.Add( _loaded_data.situation_33 );
		id_list.Add( _loaded_data.situation_34 );
		id_list.Add( _loaded_data.situation_35 );
		id_list.Add( _loaded_data.situation_36 );
		id_list.Add( _loaded_data.situation_37 );
		id_list.Add( _loaded_data.situation_38 );
		id_list.Add( _loaded_data.situation_39 );
		id_list.Add( _loaded_data.situation_40 );
		id_list.Add( _loaded_data.situation_41 );
		id_list.Add( _loaded_data.situation_42 );
		id_list.Add( _loaded_data.situation_43 );
		id_list.Add( _loaded_data.situation_44 );
		id_list.Add( _loaded_data.situation_45 );
		id_list.Add( _loaded_data.situation_46 );
		id_list.Add( _loaded_data.situation_47 );
		id_list.Add( _loaded_data.situation_48 );
		id_list.Add( _loaded_data.situation_49 );
		id_list.Add( _loaded_data.situation_50 );
		id_list.Add( _loaded_data.situation_51 );
		id_list.Add( _loaded_data.situation_52 );
		id_list.Add( _loaded_data.situation_53 );
		id_list.Add( _loaded_data.situation_54 );
		id_list.Add( _loaded_data.situation_55 );
		id_list.Add( _loaded_data.situation_56 );
		id_list.Add( _loaded_data.situation_57 );
		id_list.Add( _loaded_data.situation_58 );
		id_list.Add( _loaded_data.situation_59 );
		id_list.Add( _loaded_data.situation_60 );
		id_list.Add( _loaded_data.situation_61 );
		id_list.Add( _loaded_data.situation_62 );
		id_list.Add( _loaded_data.situation_63 );
		id_list.Add( _loaded_data.situation_64 );
		id_list.Add( _loaded_data.situation_65 );
		id_list.Add( _loaded_data.situation_66 );
		id_list.Add( _loaded_data.situation_67 );
		id_list.Add( _loaded_data.situation_68 );
		id_list.Add( _loaded_data.situation_69 );
		id_list.Add( _loaded_data.situation_70 );
		id_list.Add( _loaded_data.situation_71 );
		id_list.Add( _loaded_data.situation_72 );
		id_list.Add( _loaded_data.situation_73 );
		id_list.Add( _loaded_data.situation_74 );
		id_list.Add( _loaded_data.situation_75 );
		id_list.Add( _loaded_data.situation_76 );
		id_list.Add( _loaded_data.situation_77 );
		id_list.Add( _loaded_data.situation_78 );
		id_list.Add( _loaded_data.situation_79 );
		id_list.Add( _loaded_data.situation_80 );
		id_list.Add( _loaded_data.situation_81 );
		id_list.Add( _loaded_data.situation_82 );
		id_list.Add( _loaded_data.situation_83 );
		id_list.Add( _loaded_data.situation_84 );

		// The table is fixed from here on; no member changes it after construction.
		this.array_voice_id	= id_list.ToArray();
		return;
	}
	
	public int voiceTypeId { get; private set; }

	public int GetVoiceId( int _situation_id )
	{
		// Rejects a missing array, ids of 85 or more, and negative ids. For example, 84 returns
		// situation_84, while 85 or -1 returns 0. Id 0 passes the check and returns the
		// placeholder 0. A column that holds 0 is therefore indistinguishable from a rejected id.
		if( null == this.array_voice_id || this.array_voice_id.Length <= _situation_id || _situation_id < INVALID_VOICE_ID )
			return INVALID_VOICE_ID;

		return this.array_voice_id[ _situation_id ];
	}
}
