/*
 * Lets callers ask whether a given equipment part is broken.
 */
using Geo.Common.GameParameter;
using UnityEngine;

public interface IEquipBrokenChecker : IPlayerOperationUnit
{
    bool IsBroken(EquipPartsType _parts_type);
}
