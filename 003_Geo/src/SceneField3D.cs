/*
 * Sets up the 3D field scene. The field UI manager is created and initialized first, then the
 * field manager, whose own setup coroutine is awaited before the entrance is reported complete.
 * Teardown runs in reverse order, each step guarded by an existence check.
 */
using UnityEngine;
using System.Collections;
using Geo;

//------------------------------------------------------------------------------
internal sealed class SceneField3D : SceneInfo
{
	//------------------------------------------------------------------
	#region constructor

	#endregion


	//------------------------------------------------------------------
	#region private methods

	//! 初期化コルーチン
	protected override IEnumerator InitializeCoroutine()
	{
		SingletonDeletable<FieldUIManager>.CreateInstance();
		SingletonDeletable<FieldUIManager>.Instance.Initialize();

		SingletonDeletableMonoBehaviour<FieldManager>.CreateInstance();
		// Waits for the field manager's setup coroutine to finish before continuing.
		yield return StartCoroutine(SingletonDeletableMonoBehaviour<FieldManager>.Instance.InitializeCoroutine());

		SingletonDeletable<FieldUIManager>.Instance.OnCompleteFieldEntrant(); // シーン入場ローディング画面閉
	}

	//! 終了処理
	protected override IEnumerator FinalizeCoroutine()
	{
		// The field manager is finalized and deleted before the UI manager is closed, the reverse
		// of the setup order.
		if( SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance )
		{
			yield return StartCoroutine( SingletonDeletableMonoBehaviour<FieldManager>.Instance.FinalizeCoroutine() );
			SingletonDeletableMonoBehaviour<FieldManager>.DeleteInstance();
		}

		if( SingletonDeletable<FieldUIManager>.IsEntityInstance )
		{
			SingletonDeletable<FieldUIManager>.Instance.CloseControl() ;
			SingletonDeletable<FieldUIManager>.DeleteInstance();
		}
	}

	#endregion
}
