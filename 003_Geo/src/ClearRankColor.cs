/*
 * Maps a mission clear rank to the colour used for its text, from a fixed table of seven colours.
 */
using UnityEngine;

public class ClearRankColor
{

	/// <summary>
	/// The entries are indexed by the switch in GetColor. Each component is a 0–255 byte value
	/// divided by 255.
	/// </summary>
	private static readonly Color[] a_text_color =
	{
		new Color ((float)0xa5/0xff, (float)0xa5/0xff, (float)0xa5/0xff), //0 ブロンズ
		new Color ((float)0xdc/0xff, (float)0xa0/0xff,     (float)0x6e/0xff), //1 シルバー、
		new Color ((float)0xff/0xff, (float)0xaa/0xff,    (float)0xaa/0xff),//2 ゴールド
		new Color ((float)0xb9/0xff, (float)0xb4/0xff,    (float)0xff/0xff),//3 プラチナ
		new Color ((float)0x91/0xff, (float)0xf0/0xff,    (float)0xff/0xff),//4 ダイヤモンド
		new Color ((float)0xb4/0xff, (float)0xff/0xff,    (float)0x91/0xff),//5 エメラルド
		new Color ((float)0xe1/0xff, (float)0xeb/0xff,    (float)0x73/0xff)//6 ブリリアント
	};

	//! ランクの色を返して
	public static Color GetColor( Geo.Common.GameParameter.MissionRank _rank )
	{
		switch( _rank )
		{
			// Rank_None and any rank not listed give white. The three Brilliant ranks share entry
			// 6.
			default:
				return Color.white;
			case Geo.Common.GameParameter.MissionRank.Rank_None:
				return Color.white;
			case Geo.Common.GameParameter.MissionRank.Bronze:
				return a_text_color[0];
			case Geo.Common.GameParameter.MissionRank.Silver:
				return a_text_color[1];
			case Geo.Common.GameParameter.MissionRank.Gold:
				return a_text_color[2];
			case Geo.Common.GameParameter.MissionRank.Platinum:
				return a_text_color[3];
			case Geo.Common.GameParameter.MissionRank.Diamond:
				return a_text_color[4];
			case Geo.Common.GameParameter.MissionRank.Emerald:
				return a_text_color[5];
			case Geo.Common.GameParameter.MissionRank.Brilliant:
			case Geo.Common.GameParameter.MissionRank.Brilliant_X1:
			case Geo.Common.GameParameter.MissionRank.Brilliant_X2:
				return a_text_color[6];
		}
	}
}
