/*
 * Holds the tips prefab and its parent transform, and UILoadingManager calls InstantiateTipsRoot
 * once to create the tips panel under that parent at zero local position and unit scale.
 */
using UnityEngine;

public class UILoadingTips  : MonoBehaviour{

	#region define

	/// <summary>
	/// ローディングTipsプレハブ
	/// </summary>
	[SerializeField]
	private UILoadingTipsRoot tips_prefab;

	/// <summary>
	/// ローディングTipsのトランスフォーム
	/// </summary>
	[SerializeField]
	private Transform tips_transform;

	/// <summary>
	/// ローディングTipsのルート
	/// </summary>
	[SerializeField]
	private GameObject tips_root;

	#endregion 

	public UILoadingTipsRoot InstantiateTipsRoot(){
		UILoadingTipsRoot _tips_root = (UILoadingTipsRoot)Instantiate(tips_prefab);
		_tips_root.transform.SetParent(tips_transform);
		_tips_root.transform.localPosition = Vector3.zero;
		_tips_root.transform.localScale = Vector3.one;
		return _tips_root;
	}
}
