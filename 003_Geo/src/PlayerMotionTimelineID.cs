/*
 * Splits a packed integer motion timeline id into fields by decimal digit position. The last three
 * digits are the level, digits 6-7 from the right pick a base action, and digits 8-9 pick an
 * equipment code that is read as either a blade or a gun. Each getter extracts its digits with
 * modulo and integer division, then maps them through a switch that falls back to Invalid or None
 * for codes with no case. A negative Id gives negative digit parts, which fall to those defaults.
 */
using UnityEngine;

public class PlayerMotionTimelineID 
{
	public PlayerMotionTimelineID(int _id)
	{
		Id = _id;
	}

	public int Id { get; private set; }

	public int WithoutLevelId
    {
		// Drops the last three digits, e.g. 1302001005 / 1000 = 1302001.
		get { return Id / 1000; }
    }

	public int Level
    {
		// Keeps the last three digits, e.g. 1302001005 % 1000 = 5; GetAbyssDriveLevel computes the
		// same value.
		get { return Id % 1000; }
    }

	public ActionControl.AbyssDriveBaseActions GetBasicAction()
	{
		ActionControl.AbyssDriveBaseActions basic_action = ActionControl.AbyssDriveBaseActions.Invalid;
		// Takes digits 6-7 from the right, e.g. 1302001005 % 10^7 = 2001005, / 10^5 = 20; the
		// integer division truncates.
		int id_act_part = Id % (int)Mathf.Pow( 10f, 7f ) / (int)Mathf.Pow( 10f, 5f );
		basic_action = select_action( id_act_part );
		return basic_action;
	}

	private ActionControl.AbyssDriveBaseActions select_action( int _id_act_part )
	{
		ActionControl.AbyssDriveBaseActions action = ActionControl.AbyssDriveBaseActions.Invalid;
		// Codes 8 and 9 both map to BladeUnique, while 0, 10 and anything above 13 stay Invalid.
		switch ( _id_act_part )
		{
		case 1:
			action = ActionControl.AbyssDriveBaseActions.Attack;
			break;
		case 2:
			action = ActionControl.AbyssDriveBaseActions.HeavyAttack;
			break;
		case 3:
			action = ActionControl.AbyssDriveBaseActions.StepAttack;
			break;
		case 4:
			action = ActionControl.AbyssDriveBaseActions.StepHeavyAttack;
			break;
		case 5:
			action = ActionControl.AbyssDriveBaseActions.AerialAttack;
			break;
		case 6:
			action = ActionControl.AbyssDriveBaseActions.AerialHeavyAttack;
			break;
		case 7:
			action = ActionControl.AbyssDriveBaseActions.ChargeCrush;
			break;
		case 8:
			action = ActionControl.AbyssDriveBaseActions.BladeUnique;
			break;
		case 9:
			action = ActionControl.AbyssDriveBaseActions.BladeUnique;
			break;
		case 11:
			action = ActionControl.AbyssDriveBaseActions.BothAttacks;
			break;
		case 12:
			action = ActionControl.AbyssDriveBaseActions.BothAerialAttacks;
			break;
		case 13:
			action = ActionControl.AbyssDriveBaseActions.BothStepAttacks;
			break;
		default:
			break;
		}
		return action;
	}

	public int GetAbyssDriveLevel()
	{
		int id_drive = (int)Mathf.Pow( 10f, 3f );
		int ad_level = Id % id_drive;
		return ad_level;
	}

	public BLADE_TYPE GetBladeType()
	{
		BLADE_TYPE type = BLADE_TYPE.None;
		// Takes digits 8-9 from the right, e.g. 1113001005 % 10^9 = 113001005, / 10^7 = 11, which
		// selects Buster.
		int id_equip = Id % (int)Mathf.Pow( 10f, 9f ) / (int)Mathf.Pow( 10f, 7f );
		type = select_blade_type( id_equip );
		return type;
	}

	private BLADE_TYPE select_blade_type( int _id_equip )
	{
		BLADE_TYPE blade = BLADE_TYPE.None;

		switch ( _id_equip )
		{
		case 11:
			blade = BLADE_TYPE.Buster;
			break;
		case 12:
			blade = BLADE_TYPE.Short;
			break;
		case 13:
			blade = BLADE_TYPE.Long;
			break;
		case 14:
			blade = BLADE_TYPE.Hammer;
			break;
		case 15:
			blade = BLADE_TYPE.Spear;
			break;
		case 16:
			blade = BLADE_TYPE.Scythe;
			break;
		default:
			break;
		}
		return blade;
	}

	public GUN_TYPE GetGunType()
	{
		GUN_TYPE type = GUN_TYPE.None;
		// Reads the same two digits as GetBladeType; blade codes are 11-16 and gun codes 31-34, so
		// for any Id at most one of the two getters returns something other than None.
		int id_equip = Id % (int)Mathf.Pow( 10f, 9f ) / (int)Mathf.Pow( 10f, 7f );
		type = select_gun_type( id_equip );
		return type;
	}

	private GUN_TYPE select_gun_type( int _id_equip )
	{
		GUN_TYPE gun = GUN_TYPE.None;
		switch ( _id_equip )
		{
		case 31:
			gun = GUN_TYPE.Sniper;
			break;
		case 32:
			gun = GUN_TYPE.Bluster;
			break;
		case 33:
			gun = GUN_TYPE.Assault;
			break;
		case 34:
			gun = GUN_TYPE.ShotGun;
			break;
		default:
			break;
		}
		return gun;
	}
}
