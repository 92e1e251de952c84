/*
 * Takes the mask published by UICollisionMask in Start, hides it at once, and then shows or hides
 * its object through Open and Close.
 */
using UnityEngine;

/// <summary>
/// UI当たり判定用のコリジョンマスク
/// </summary>
public class UICollisionMaskManager : SingletonMonoBehaviour<UICollisionMaskManager> {
	UICollisionMask ui_collision_mask;
	
	void Awake(){
		SetParent( "UIManager" );
	}

	void Start () {
		ui_collision_mask = UICollisionMask.Instance;
		Close();
	}
	
	void Update () {
	
	}

	public void Open(){
		ui_collision_mask.gameObject.SetActive( true );
	}
	public void Close(){
		ui_collision_mask.gameObject.SetActive( false );
	}
}
