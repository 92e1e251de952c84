/*
 * Declares an empty class whose constructor does nothing.
 */
using Geo.Common;
using UnityEngine;
using UnityEngine.Assertions;

namespace Geo.Assets.Scripts.Tools
{
	public class ToolsHandlers
	{
		public ToolsHandlers()
		{
		}
	}
}
