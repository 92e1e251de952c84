/*
 * Registers itself as the static instance and scales its RectTransform by
 * UIManager.RelativeUIScale. It builds gasha menu roots from a prefab under a set parent.
 */
using UnityEngine;

public class GashaMenu : MonoBehaviour
{
	//--------------------------------------------------
	// インスタンス
	public static GashaMenu Instance = null;

	[SerializeField] private GashaMenuRoot gasha_menu_root_prefab = null;
	[SerializeField] private Transform gasha_menu_transform = null;

	//--------------------------------------------------

	// 起動
	public void Awake()
	{
		// インスタンス設定
		Instance = this;

		// 相対スケールを設定
		this.GetComponent<RectTransform>().localScale = new Vector3( UIManager.RelativeUIScale,UIManager.RelativeUIScale,1);
	}

	//--------------------------------------------------

	/// <summary>
	/// ガシャ画面　メニュー 本体　作成
	/// </summary>
	public GashaMenuRoot InstantiateGashaMenuRoot()
	{
		GashaMenuRoot instance = Instantiate( gasha_menu_root_prefab);
		// SetParent keeps world position by default, so local position and scale are reset after
		// it.
		instance.transform.SetParent( gasha_menu_transform);
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		return instance;
	}

}
