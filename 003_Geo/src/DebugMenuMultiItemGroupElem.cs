/*
 * Declares an empty class with no fields or methods.
 */
using UnityEngine;
using Geo;

using DebugMeny_ButtonItem = DebugMenuItem.ButtonItem;

public class DebugMenuMultiItemGroupElem {

}
