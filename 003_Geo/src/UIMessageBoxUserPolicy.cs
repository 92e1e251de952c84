/*
 * Builds the user-policy dialog. Awake publishes this component in the static Instance.
 * InstantiateRoot clones the prefab under transform_parent, resets its local position and scale,
 * and returns its UIMessageBoxUserPolicyRoot.
 */
using UnityEngine;

public class UIMessageBoxUserPolicy : MonoBehaviour
{
	[SerializeField] private GameObject prefab;
	[SerializeField] private Transform transform_parent;

	public static UIMessageBoxUserPolicy Instance = null;

	void Awake()
	{
		UIMessageBoxUserPolicy.Instance = this;
	}

	void Start()
	{
	}

	void Update ()
	{
	}

	/// <summary>
	/// ルートをインスタンス化する
	/// </summary>
	public UIMessageBoxUserPolicyRoot InstantiateRoot()
	{
		GameObject obj = Instantiate( this.prefab ) as GameObject;
		obj.transform.SetParent( this.transform_parent );
		// SetParent keeps the world position, so the local transform is reset afterwards.
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		return obj.GetComponent<UIMessageBoxUserPolicyRoot>();
	}
}
