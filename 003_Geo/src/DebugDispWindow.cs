/*
 * Declares an empty placeholder class with no fields or methods.
 */
using UnityEngine;
using Geo;


public class DebugDispWindow
{
	#region Field
	
	#endregion
	
	#region Method

	#endregion	
}
