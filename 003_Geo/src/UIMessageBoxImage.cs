/*
 * Builds the image message box. Awake publishes this component in the static Instance.
 * InstantiateRoot clones the prefab under transform_parent, resets its local position and scale,
 * and returns the clone's UIMessageBoxImageRoot.
 */
using UnityEngine;

public class UIMessageBoxImage : MonoBehaviour
{
	[SerializeField] private GameObject prefab;
	[SerializeField] private Transform transform_parent;

	public static UIMessageBoxImage Instance = null;

	void Awake()
	{
		UIMessageBoxImage.Instance = this;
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
	public UIMessageBoxImageRoot InstantiateRoot()
	{
		GameObject obj = Instantiate( this.prefab ) as GameObject;
		obj.transform.SetParent( this.transform_parent );
		// SetParent keeps the world position by default, so the local position and scale are reset
		// afterwards.
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		return obj.GetComponent<UIMessageBoxImageRoot>();
	}
}
