/*
 * Link-aid controller variant whose link-aid button is always reported disabled; everything else
 * comes from the base controller.
 */
using UnityEngine;

using Geo.Common;

public class LinkAidControllerOther : LinkAidControllerBase
{
	public LinkAidControllerOther(PlayerController _player_controller, MotionNamesBase _motion_names_base)
		: base(_player_controller, _motion_names_base)
	{
	}
	public override bool isLinkAidButtonEnable { get { return false; } }
}
