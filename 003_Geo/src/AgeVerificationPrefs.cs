/*
 * Keeps the user's birthday under the AgeVerification key, as a yyyyMMdd string passed through
 * CryptUtility, alongside a save version. Setting and reading the birthday go through encryption
 * and exact-format parsing. Loading accepts stored data only when its SaveVersion matches.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class AgeVerificationPrefs : PrefsBase
{
    const string PREFS_KEY = "AgeVerification";
    const int SAVE_VERSION = 1;

    [SaveData(key = PREFS_KEY)] public int SaveVersion;
    [SaveData(key = PREFS_KEY)] public string EncodedUserBirthday;

    public AgeVerificationPrefs()
        : base(PREFS_KEY)
    {
        SaveVersion           = SAVE_VERSION;
        // Until a birthday is set, the stored value encodes the latest date DateTime can hold.
        EncodedUserBirthday   = CryptUtility.Encyript(DateTime.MaxValue.ToString("yyyyMMdd"));
    }

    public override void ReadData()
    {
        read_data<AgeVerificationPrefs>();
    }

    public void WriteData()
    {
        write_data(this);
    }

    public DateTime GetUserBirthday()
    {
        string str_data = CryptUtility.Decrypt(EncodedUserBirthday);
        DateTime result;
        if( DateTime.TryParseExact(str_data, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out result) == true )
        {
            return result;
        }

        // A decryption or parse failure yields DateTime's default value instead of an exception.
        return new DateTime();
    }

    public void SetUserBirthday(DateTime _birthday)
    {
        EncodedUserBirthday = CryptUtility.Encyript(_birthday.ToString("yyyyMMdd"));
    }

    protected override void load_function<T>(T _data)
    {
        if( _data == null ) return;
        AgeVerificationPrefs prefs_data = _data as AgeVerificationPrefs;
        if( prefs_data == null ) return;

        if( prefs_data.SaveVersion != SAVE_VERSION ) return;

        EncodedUserBirthday = prefs_data.EncodedUserBirthday;
    }
}
