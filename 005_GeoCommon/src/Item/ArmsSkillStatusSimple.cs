/*
 * Holds an arms tree skill's id and level, treats a zero id as empty, and wraps itself in an
 * ArmsSkillPacket; Invoke has no effect and returns null.
 */
namespace Geo.Common.Item
{
  /// <summary>
  /// アームスツリースキルのステータス
  /// </summary>
  public class ArmsSkillStatusSimple : IArmsSkillStatus
  {
    private int id;
    private byte level;

    public int Id
    {
      get { return id; }
      private set { id = value; }
    }

    public byte Level
    {
      get { return level; }
      private set { level = value; }
    }

    /// <summary>
    /// Only the id decides emptiness, so a nonzero level with id 0 still counts as empty.
    /// </summary>
    public bool IsEmpty
    {
      get { return Id == 0; }
    }

    public ArmsSkillStatusSimple(int _id, byte _level)
    {
      Id = _id;
      Level = _level;
    }

    public static readonly IArmsSkillStatus Empty = new ArmsSkillStatusSimple(0, 0);

    /// <summary>
    /// Hands this instance itself to the packet constructor.
    /// </summary>
    public Geo.Common.Packet.ArmsSkillPacket CraetePacket()
    {
      return new Geo.Common.Packet.ArmsSkillPacket(this);
    }


    /// <summary>
    /// アームスツリースキルを発動させる。 現状は何もしない
    /// </summary>
    /// <param name="_condition">使用者情報(使っていない)</param>
    /// <returns>null</returns>
    public ScriptSettingData[] Invoke(VolatileCondition _condition)
    {
      return null;
    }
  }
}
