/*
 * Singleton MonoBehaviour that declares no fields or methods of its own.
 */
using UnityEngine;
using Geo;

using DebugMeny_ButtonItem = DebugMenuItem.ButtonItem;

public class DebugMenuOda : SingletonMonoBehaviour<DebugMenuOda> {

}
