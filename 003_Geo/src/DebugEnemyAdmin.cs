/*
 * Declares an empty class with only a parameterless constructor.
 */
using UnityEngine;

using Geo.Common;
using Geo.Client.Comm;

public class DebugEnemyAdmin
{
    public DebugEnemyAdmin()
    {
    }
}
