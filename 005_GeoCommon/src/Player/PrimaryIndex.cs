/*
 * None is 0 and Max follows Lucky, so Strength through Lucky take 1 to 6 and Max equals 7, the
 * count of entries before it.
 */
namespace Geo.Common.Player
{
    /// <summary>
    /// 初期能力振分け1次パラメータ
    /// </summary>
    public enum PrimaryIndex : int
    {
        None = 0,
        Strength,
        Blood,
        Skill,
        Physical,
        Speed,
        Lucky,
        Max,
    }
}
