/*
 * Gives two read-only views: IPartyInfo describes a listed party through its leader's id, name,
 * level and skill plus member counts, and IPartyMember describes one member with login state,
 * location Ids and a MemberRelation, where Self marks the viewing player.
 */
using System;

namespace Geo.Common.GameParameter
{
    public interface IPartyInfo
    {
        Int32 PlayerId { get; }
        String PlayerName { get; }
        String Comment { get; }
        /// <summary>
        /// Password is only a Boolean here; no password text is part of this view.
        /// </summary>
        Boolean Password { get; }
        Int32 ServerId { get; }
        Int32 MemberNum { get; }
        Int32 MaxMemberNum { get; }
        Int32 LeaderLevel { get; }
        Int32 MinimumLevel { get; }
        Int32 LeaderSkill { get; }
        Int32 Intention { get; }
    }

    public interface IPartyMember
    {
        Int32 PlayerId { get; }
        String PlayerName { get; }
        Int32 Server { get; }
        Int64 LastLoginTime { get; }
        LoginCondition LoginCondition { get; }
        Int32 FieldSetId { get; }
        FieldId FieldId { get; }
        Int32 MissionId { get; }
        Int32 OrderId { get; }
        MemberRelation Relation { get; }
        bool Online { get; }
    }
}
