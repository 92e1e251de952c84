namespace Geo.Common.Enemy
{
    /// <summary>
    /// 敵部位ID. パケットでは byte で運ばれる。Body は体全体。
    /// </summary>
    public enum EnemyPartsId : byte
    {
        Body = 0,
    }
}
