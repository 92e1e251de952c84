/*
 * Keeps a list of UIFlick objects and, each frame, calls InitializeFrame and then DecideFrame on
 * every one, in the order they were added.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlickUpdater {

	private List<UIFlick> list_flick = new List<UIFlick>();

	public FlickUpdater(){ }

	// フレーム初期化.
	public void FrameInitialize() {

		for( int i = 0; i < list_flick.Count; ++i )
		{
			UIFlick _flick = list_flick[i];

			_flick.InitializeFrame();
		}
	}

	// フレーム判定.
	public void FrameDecide() {

		for( int i = 0; i < list_flick.Count; ++i )
		{
			UIFlick _flick = list_flick[i];

			_flick.DecideFrame();
		}

	}

	public void AddFlick( UIFlick _add )
	{
		list_flick.Add(_add);
	}

	public void RemoveFlick( UIFlick _remove )
	{
		// List.Remove drops only the first match, so a flick added twice stays registered once.
		list_flick.Remove(_remove);
	}

}
