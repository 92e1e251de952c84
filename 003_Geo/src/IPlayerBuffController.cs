/*
 * Player unit that dispatches, refreshes and stops buffs given as modified-buff arrays.
 */
using Geo.Common.Packet;
using UnityEngine;

public interface IPlayerBuffController : IPlayerOperationUnit
{
    void DivideBuffEvent(ModifiedBuff[] _buff_dict);

    void RefleshBuff(ModifiedBuff[] _a_buff);

    void StopAllBuff();

}
