/*
 * Runs at most one explanation guide at a time. Open picks a controller class for the requested
 * type, binds it to the UIExplanationRoot found under the UI root, and opens it. Update then
 * drives that controller every frame and forgets it once it reports closed, after which a new Open
 * is accepted. Trigger and SetCallbackAction forward to the running controller and do nothing when
 * none is running.
 */
using UnityEngine;
using System;

/// <summary>
/// 説明ガイドの管理. UI ルートの Explanation を種類ごとの説明 Controller で動かし、
/// 開いている説明を毎フレーム進める. 同時に開ける説明は1つ.
/// </summary>
public class UIExplanationManager : SingletonMonoBehaviour<UIExplanationManager>
{
	#region const

	private const string PATH_EXPLANATION_ROOT = "Explanation";

	#endregion

	/// <summary>説明の種類</summary>
	public enum ExplanationType
	{
		Briefing_Mission_1_01,	// 1-1 ブリーフィング
		Briefing_ToOrder,		// ヒマラヤへ（オーダー）
		Briefing_ToMMO,			// MMO へ
		Order,					// オーダー
		OrderAfter,				// オーダー後
		OrderRecieveMenu,		// オーダー受注メニュー
		OrderResult,			// オーダー結果
		Craft,					// 強化制作
	}

	#region vars

	private UIExplanationRoot explanation_root;

	private ExplanationControllerBase current_controller;

	#endregion

	#region Unity method

	private void Awake()
	{
		SetParent("UIManager");
	}

	private void Update()
	{
		if (current_controller == null)
		{
			return;
		}
		current_controller.Update();
		// A controller that closes itself during its own Update is released in the same frame.
		if (!current_controller.IsOpen)
		{
			current_controller = null;
		}
	}

	#endregion

	#region public methods

	/// <summary>説明開始. 説明中や UI が無い時は何もしない</summary>
	public void Open(ExplanationType _type)
	{
		// IsOpen also checks the controller's own flag, so a controller that closed itself but has
		// not yet been released by Update is replaced.
		if (IsOpen())
		{
			return;
		}
		// The root is cached after the first successful lookup; a failed lookup is retried on the
		// next Open.
		UIExplanationRoot root = get_explanation_root();
		if (root == null)
		{
			return;
		}
		current_controller = create_controller(_type, root);
		current_controller.Open();
	}

	public bool IsOpen()
	{
		return current_controller != null && current_controller.IsOpen;
	}

	public void Close()
	{
		if (current_controller == null)
		{
			return;
		}
		current_controller.Close();
		// Cleared after Close so Update stops driving it and a new Open is accepted.
		current_controller = null;
	}

	public void Trigger()
	{
		if (current_controller != null)
		{
			current_controller.Trigger();
		}
	}

	public void SetCallbackAction(Action<int> _action)
	{
		if (current_controller != null)
		{
			current_controller.SetCallbackAction(_action);
		}
	}

	#endregion

	#region private methods

	private UIExplanationRoot get_explanation_root()
	{
		if (explanation_root == null)
		{
			GameObject root_object = UIManager.FindChildObject(PATH_EXPLANATION_ROOT);
			if (root_object != null)
			{
				explanation_root = root_object.GetComponent<UIExplanationRoot>();
			}
		}
		return explanation_root;
	}

	private static ExplanationControllerBase create_controller(ExplanationType _type, UIExplanationRoot _root)
	{
		switch (_type)
		{
			case ExplanationType.Briefing_ToOrder:		return new ExplanationControllerBriefingToHimalaya(_root);
			case ExplanationType.Briefing_ToMMO:		return new ExplanationControllerBriefingToMMO(_root);
			case ExplanationType.Order:					return new ExplanationControllerOrder(_root);
			case ExplanationType.OrderAfter:			return new ExplanationControllerOrderAfter(_root);
			case ExplanationType.OrderRecieveMenu:		return new ExplanationControllerOrderRecieveMenu(_root);
			case ExplanationType.OrderResult:			return new ExplanationControllerOrderResult(_root);
			case ExplanationType.Craft:					return new ExplanationControllerCraft(_root);
			// Briefing_Mission_1_01 and any value without its own case both get the mission 1
			// briefing controller.
			case ExplanationType.Briefing_Mission_1_01:
			default:									return new ExplanationMissionBriefing_1(_root);
		}
	}

	#endregion
}
