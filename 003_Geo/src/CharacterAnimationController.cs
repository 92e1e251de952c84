/*
 * Wraps the Animation component on the same GameObject so that clips are played by their position
 * in the order the component lists its states, which Awake caches once.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAnimationController : MonoBehaviour {

	Animation animation_comp;
	List<string> list_animation_names;	//要素番号に意味があるので持っておく

	//初期化
	void Awake()
	{
		animation_comp = GetComponent<Animation>();

		list_animation_names = new List<string>();
		foreach( AnimationState anim in animation_comp )
		{
			list_animation_names.Add( anim.name );
		}
	}

	void Start () {
	
	}

	void Update () {
	}
	//アニメーション
	public bool IsPlaying()
	{
		return animation_comp.isPlaying;
	}

	public bool Play( int _animation_index )
	{
		// The index must fall within the list cached in Awake, or the list indexer throws
		// ArgumentOutOfRangeException.
		return animation_comp.Play( list_animation_names[_animation_index] );
	}

	public void Stop()
	{
		animation_comp.Stop();
	}
}
