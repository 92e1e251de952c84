/*
 * There are four sizes, 0 to 3; each alias repeats one of these values, so for example BOSS, LL
 * and ExtraLarge all equal Huge (3).
 */
namespace Geo.Common.Enemy
{
    /// <summary>
    /// 敵サイズ: 敵マスターIDを EnemyDefine.SizeRegion で割った値。大きいサイズほど値が大きい。各サイズは
    /// クライアントが使う別の名前でも呼ばれる。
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
