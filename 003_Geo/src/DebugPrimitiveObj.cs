/*
 * Empty class whose constructor does nothing; it holds no state.
 */
using UnityEngine;

public class DebugPrimitiveObj
{
    public DebugPrimitiveObj()
    {
    }
}
