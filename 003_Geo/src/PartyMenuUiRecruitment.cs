using UnityEngine;

/// <summary>
/// 募集UIの制御
/// </summary>
public class PartyMenuUiRecruitment : PartyMenuUiBase
{

	/// <summary>
	/// パネルのパス
	/// </summary>
	public override string PATH
	{
		get 
		{
			// The panel's child name under the parent object; this class adds no setup beyond the
			// base.
			return "Recruitment";
		}
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public PartyMenuUiRecruitment(GameObject _parent_gameobject)
		: base(_parent_gameobject)
	{

	}
}
