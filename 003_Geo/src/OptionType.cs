using UnityEngine;

public enum OptionType
{
    SOUND = 0,
    CAMERA, // カメラ回転
    VISIBLE_RESRICTION, // 視線制限
    /// <summary>
    /// MAX is not the last member, so PARTY is 4 and lies past it; code that counts options with
    /// MAX leaves PARTY out.
    /// </summary>
    MAX,
    PARTY, // パーティ
}
