/*
 * Publishes the most recently awakened instance through a static field.
 */
using UnityEngine;

/// <summary>
/// 当たり判定の外枠
/// </summary>
public class UICollisionMask : MonoBehaviour {
	public static UICollisionMask Instance;

	void Awake(){
		Instance = this;
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

}
