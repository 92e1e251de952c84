/*
 * Holds one row of the map data master file, keyed by field id, with a radar map scale, a far clip
 * distance, and ambient and fog settings.
 */
using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// マップData[mapData.txt]
	/// </summary>
	public class MapData
	{
		public static readonly string MASTER_BASE_NAME = "MapData";
		
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		public static string MASTER_FILE_NAME {
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		public int FieldID { get; set; }

		public float RadermapPixelReducedScale { get; set; }

		public float FarClip { get; set; }

		/// <summary>
		/// Each colour channel is a separate int, four for ambient and four for fog, and nothing
		/// here checks their range.
		/// </summary>
		public int AmbientRed { get; set; }

		public int AmbientGreen { get; set; }

		public int AmbientBlue { get; set; }

		public int AmbientAlpha { get; set; }

		public int FogMode { get; set; }

		public int FogDensity { get; set; }

		public int FogStart { get; set; }

		public int FogEnd { get; set; }

		public int FogRed { get; set; }

		public int FogGreen { get; set; }

		public int FogBlue { get; set; }

		public int FogAlpha { get; set; }

	}
}
