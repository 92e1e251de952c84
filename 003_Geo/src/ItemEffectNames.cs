/// <summary>
/// Resource names of item effects to preload. GetNames must list every constant here, or the
/// missing effect is not loaded ahead of time.
/// </summary>
public class  ItemEffectNames : IEffectNames
{
    /// <summary>
    /// ヒーリングアタック
    /// </summary>
    public const string HEALING           = "ef_c_healing";

    /// <summary>
    /// トラップ
    /// </summary>
    public const string VENOM_TRAP        = "ef_i_venomtrap_Set";
    /// <summary>
    /// トラップ
    /// </summary>
    public const string HOLD_TRAP         = "ef_i_holdtrap_Set";
    /// <summary>
    /// トラップ
    /// </summary>
    public const string BIND_TRAP         = "ef_i_houshintrap_Set";
    /// <summary>
    /// ヒーリングボール
    /// </summary>
    public const string HEALING_BALL      = "ef_i_healingball";
    /// <summary>
    /// ヒールピラー
    /// </summary>
    public const string HEAL_PILLAR       = "ef_i_healpillar";
    /// <summary>
    /// スタングレネード
    /// </summary>
    public const string STUN_GRENADE      = "ef_i_stangrenade";
    /// <summary>
    /// バーストボール
    /// </summary>
    public const string BURST_BALL        = "ef_i_burstball";
    /// <summary>
    /// バーストピラー
    /// </summary>
    public const string BURST_PILLAR      = "ef_i_burstpillar";
    /// <summary>
    /// 収集ポイント(設置用)
    /// </summary>
    public const string GATHER_POINT      = "ef_m_item";


    public  ItemEffectNames()
    {
    }

    public string[]  GetNames()
    {
        // Returns a new array each call, so callers can change it freely.
        return new string[]{
            HEALING ,
            VENOM_TRAP,
            HOLD_TRAP,
            BIND_TRAP,
            HEALING_BALL,
            HEAL_PILLAR,
            STUN_GRENADE,
            BURST_BALL,
            BURST_PILLAR ,
            GATHER_POINT
        };
    }
}
