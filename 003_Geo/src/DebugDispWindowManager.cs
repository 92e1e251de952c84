/*
 * Empty singleton MonoBehaviour; DebugMenu.Start calls Create on its instance.
 */
using UnityEngine;
using Geo;

public class DebugDispWindowManager : SingletonMonoBehaviour<DebugDispWindowManager>
{

}
