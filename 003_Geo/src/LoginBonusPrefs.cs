/*
 * Saves one double, lastLoginBonusDate, under its key. There is no save version, so loading copies
 * the value from any non-null instance of this type.
 */
using UnityEngine;

public class LoginBonusPrefs : PrefsBase
{
	const string PREFS_KEY = "LoginBounsData";
	[SaveData(key = PREFS_KEY)] public double lastLoginBonusDate;
	
	public LoginBonusPrefs() : base( PREFS_KEY ) 
	{
	}
	
	public void WriteData()
	{
		write_data(this);
	}
	
	public override void ReadData()
	{
		read_data<LoginBonusPrefs>();
	}
	
	protected override void load_function<T>(T _data)
	{
		if( _data == null ) return;
		LoginBonusPrefs _loginBonusPrefs = _data as LoginBonusPrefs;
		if( _loginBonusPrefs == null ) return;
		lastLoginBonusDate = _loginBonusPrefs.lastLoginBonusDate;
	}
	
	/// <summary>
	/// Only overwrites lastLoginBonusDate in memory; nothing here calls WriteData.
	/// </summary>
	public void SetMissionClearCount(double _date)
	{
		lastLoginBonusDate = _date;
	}
}
