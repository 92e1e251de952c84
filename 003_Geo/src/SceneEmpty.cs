/*
 * A minimal scene that creates an EmptyManager on start and deletes it on finish.
 */
using UnityEngine;
using System.Collections;

//------------------------------------------------------------------------------
internal sealed class SceneEmpty : SceneInfo
{
	//------------------------------------------------------------------
	#region constructor
	
	#endregion


	//------------------------------------------------------------------
	#region private methods
		
	//! 初期化コルーチン
	protected override IEnumerator InitializeCoroutine()
	{
		// initialize always returns true, so this loop ends on its first check without yielding.
		while (!initialize())
		{
			yield return null;
		}
	}
	
	//! 終了処理
	protected override IEnumerator FinalizeCoroutine()
	{
        SingletonDeletableMonoBehaviour<EmptyManager>.DeleteInstance();
        yield break;
    }

	//! 初期化の処理
	private bool initialize()
	{
		SingletonDeletableMonoBehaviour<EmptyManager>.CreateInstance();

		return true;
	}
	
	#endregion
}
