/*
 * One step of a debug value, either to the next or previous enum member or by one clamped numeric
 * step.
 */
using System;
using UnityEngine;

public interface IDebugGUIValueModifier
{
    void ChangeModifier(Boolean _isNext);
}
