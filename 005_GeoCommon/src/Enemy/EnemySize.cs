namespace Geo.Common.Enemy
{
    /// <summary>
    /// 敵サイズ: the enemy master id divided by EnemyDefine.SizeRegion. Bigger sizes have bigger
    /// values; each size also goes by the other names the client uses.
    /// </summary>
    public enum EnemySize
    {
        Small = 0,
        Middle = 1,
        Large = 2,
        Huge = 3,
        SMALL = Small,
        MIDDLE = Middle,
        Medium = Middle,
        Normal = Middle,
        BIG = Large,
        ExtraLarge = Huge,
        LL = Huge,
        BOSS = Huge,
    }
}
