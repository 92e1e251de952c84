/*
 * Gives a read-only view of one friend entry: name, level and friendliness, its login state as a
 * LoginCondition, and the field set, mission and order Ids.
 */
using System;

namespace Geo.Common.GameParameter
{
    public interface IFriend
    {
        Int32 PlayerId { get; }
        String PlayerName { get; }
        Int32 Level { get; }
        Int32 Friendly { get; }
        Int32 Server { get; }
        Int64 LastLoginTime { get; }
        LoginCondition LoginCondition { get; }
        Int32 FieldSetId { get; }
        Int32 MissionId { get; }
        Int32 OrderId { get; }
    }
}
