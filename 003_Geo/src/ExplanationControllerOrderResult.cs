/*
 * Walks the player through an order result screen in three steps. Each step shows the explanation
 * line and an up arrow over the same rectangle, then waits on wait_trigger, and Init runs once
 * after the first frame yield.
 */
using System.Collections;
using System.Collections.Generic;

public class ExplanationControllerOrderResult : ExplanationControllerBase {

	private const int ARROW_X = 410;
	private const int ARROW_Y = -400;
	private float LINE_X = 660f;
	private float LINE_Y = -470f;
	/// <summary>
	/// LINE_W and LINE_H are computed on each read, so they follow the current frameDetachRange;
	/// with frameDetachRange 5 they give 450 by 104.
	/// </summary>
	private float LINE_W { get { return 440f + frameDetachRange * 2f; } }
	private float LINE_H { get { return 94f + frameDetachRange * 2f; } }


	public ExplanationControllerOrderResult(UIExplanationRoot _explanation_root) : base(_explanation_root) {
	}

	protected override IEnumerator execute() {
		yield return null;
		IEnumerator _enumerator_wait_trigger = null;

		// 初期設定
		explanation_root.Init();

		// 説明ライン／矢印　表示 //
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		set_active_line_and_arrow(LINE_X, LINE_Y, LINE_W, LINE_H, ArrowPosY.Up);

		// トリガー待受 //
		_enumerator_wait_trigger = wait_trigger();
		while (_enumerator_wait_trigger.MoveNext()) { yield return null; }


		// 説明ライン／矢印　移動，TAP　表示 //
		explanation_root.SetActiveLine(false);
		explanation_root.SetActiveArrow(false);
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		set_active_line_and_arrow(LINE_X, LINE_Y, LINE_W, LINE_H, ArrowPosY.Up);

		// トリガー待受 //
		_enumerator_wait_trigger = wait_trigger();
		while (_enumerator_wait_trigger.MoveNext()) { yield return null; }


		// 説明ライン／矢印　移動 //
		explanation_root.SetActiveLine(true);
		explanation_root.SetActiveArrow(true);
		set_active_line_and_arrow(LINE_X, LINE_Y, LINE_W, LINE_H, ArrowPosY.Up);

		// トリガー待受 //
		_enumerator_wait_trigger = wait_trigger();
		while (_enumerator_wait_trigger.MoveNext()) { yield return null; }

	}

}
