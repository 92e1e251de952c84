/*
 * Placeholder manager whose only work is calling SceneManager.RecallFromEmpty every frame.
 */
using UnityEngine;


/// <summary>
/// どのシーンでも追加しうる空のマネージャ
/// </summary>
public class EmptyManager : SingletonDeletableMonoBehaviour<EmptyManager>
{
	private void Awake()
	{
	}

	private void Update()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.RecallFromEmpty();
	}
}
