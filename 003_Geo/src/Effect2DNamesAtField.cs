/*
 * Lists the 2D effect names the field preloads; GetNames returns a new array holding the single
 * charge effect.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using System.Collections.Generic;

/// <summary>
/// フィールドで使う2Dエフェクトの事前ロード名を定義
/// </summary>
public class Effect2DNamesAtField
{
    public const string CHARGE_EFFECT = "Emo_103";

    public static string[] GetNames()
    {
        return new string[]{ Effect2DNamesAtField.CHARGE_EFFECT };
    }
}
