namespace Geo.Common.Enemy
{
    /// <summary>
    /// 敵の警戒レベル. パケットでは byte で運ばれ、持たないパケットは 0 と読む。
    /// </summary>
    public enum EnemyAlertLevel : byte
    {
    }
}
