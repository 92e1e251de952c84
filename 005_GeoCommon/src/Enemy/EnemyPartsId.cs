namespace Geo.Common.Enemy
{
    /// <summary>
    /// 敵部位ID. The packets carry it as a byte; Body is the whole body.
    /// </summary>
    public enum EnemyPartsId : byte
    {
        Body = 0,
    }
}
