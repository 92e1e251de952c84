/*
 * Holds one team member's order result: id, name, remuneration and bond values before and after
 * the order. isFriend is true only when the third constructor gets a non-null OrderFriendly;
 * otherwise both bond values stay 0.
 */
using UnityEngine;
using Geo.Common.GameParameter;

public class OrderResultMember 
{
    public int FriendlyBefore;
    public int FriendlyAfter;

    public string PlayerName;

    public int PlayerId;

    public OrderRemuneration Remuneration;

    /// <summary>
    /// Leaves the id, bonds and remuneration at their defaults, and isFriend false.
    /// </summary>
    public OrderResultMember()
    {
        PlayerName = "Player";
    }

    // 絆が存在しない場合（非フレンズ）
    public OrderResultMember(int _player_id, string _player_name, OrderRemuneration _remuneration)
    {
        PlayerId = _player_id;
        PlayerName = _player_name;
        Remuneration = _remuneration;
        isFriend = false;
    }

    // 絆が存在する場合（フレンズ）
    public OrderResultMember(IPartyMember _member,OrderRemuneration _remuneration, OrderFriendly _friendly)
    {
        PlayerId = _member.PlayerId;
        PlayerName = _member.PlayerName;
        Remuneration = _remuneration;
        // A null friendly record leaves both bond values at 0.
        if (null != _friendly) 
        {
            FriendlyBefore = _friendly.BeforeFriendly;
            FriendlyAfter = _friendly.AfterFriendly;
            isFriend = true;
        }
        else
        {
            isFriend = false;
        }
    }

    public bool isFriend
    {
        private set; get;
    }
}
