using UnityEngine;

/// <summary>
/// Only exposes the last instance to Awake through Instance.
/// </summary>
public class GashaPushButton : MonoBehaviour
{
	//--------------------------------------------------
	// インスタンス
	public static GashaPushButton Instance = null;
	
	//--------------------------------------------------
	
	// 起動
	void Awake()
	{
		// インスタンス設定
		Instance = this;
	}

	//--------------------------------------------------
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
