namespace Geo.Common.Enemy
{
    /// <summary>
    /// 敵の警戒レベル. The packets carry it as a byte; a packet without one reads as 0.
    /// </summary>
    public enum EnemyAlertLevel : byte
    {
    }
}
