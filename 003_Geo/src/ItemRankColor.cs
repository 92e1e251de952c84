/*
 * Maps an ItemRank to a display colour by reducing the rank to an index into a fixed eight-entry
 * palette and returning that entry. Ranks share colours in pairs, so the sixteen named values use
 * eight colours.
 */
using UnityEngine;

/// <summary>
/// Item表示の時のレアリティ色定義
/// </summary>
public class ItemRankColor
{
	/// <summary> レンジごとの色定義 </summary>
	private static readonly Color[] array_color = {
		          new Color32( 255, 255, 255, 255 ), 
		          new Color32( 195, 250, 160, 255 ), 
		          new Color32( 210, 210, 255, 255 ), 
		          new Color32( 155, 250, 255, 255 ), 
		          new Color32( 255, 255, 160, 255 ), 
		          new Color32( 255, 150, 130, 255 ), 
		          new Color32( 215, 230, 150, 255 ), 
		          new Color32( 110, 180, 250, 255 ) 
	};

	/// <summary>
	/// レアリティ毎の色を取得
	/// </summary>
	public static Color GetColor( ItemRank _rank )
	{
		int n = 0;
		// Ranks pair up from Rank2: Rank2 and Rank3 give 1, Rank6 and Rank7 give 3, and Rank14 and
		// Rank15 give 7. None, Rank1 and any unlisted value give 0, the first palette entry.
		switch ( _rank ) {
		case ItemRank.None:	n = 0; break;
		case ItemRank.Rank1:	n = 0; break;
		case ItemRank.Rank2:	n = 1; break;
		case ItemRank.Rank3:	n = 1; break;
		case ItemRank.Rank4:	n = 2; break;
		case ItemRank.Rank5:	n = 2; break;
		case ItemRank.Rank6:	n = 3; break;
		case ItemRank.Rank7:	n = 3; break;
		case ItemRank.Rank8:	n = 4; break;
		case ItemRank.Rank9:	n = 4; break;
		case ItemRank.Rank10:	n = 5; break;
		case ItemRank.Rank11:	n = 5; break;
		case ItemRank.Rank12:	n = 6; break;
		case ItemRank.Rank13:	n = 6; break;
		case ItemRank.Rank14:	n = 7; break;
		case ItemRank.Rank15:	n = 7; break;
		default:		n = 0; break;
		}
		return array_color[n];
	}
}
