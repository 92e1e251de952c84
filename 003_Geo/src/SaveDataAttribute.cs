using System;

/// <summary>
/// Prefs の保存対象フィールドの印( key は保存先の PlayerPrefs キー )
/// </summary>
[AttributeUsage( AttributeTargets.Field | AttributeTargets.Property )]
public class SaveDataAttribute : Attribute
{
	public string key;
}
