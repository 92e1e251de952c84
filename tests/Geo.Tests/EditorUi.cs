using System;
using UnityEngine;
using UnityEngine.UI;

// The first scene's UI canvas is made in the engine's editor and not held in the repo: tests stand
// in for it with bare objects, the names and components the UI managers look up, no art.
internal static class EditorUi
{
	internal static GameObject Child(GameObject _parent, string _name, params Type[] _components)
	{
		var go = new GameObject(_name, _components);
		go.transform.SetParent(_parent.transform);
		return go;
	}

	// UGuiRoot/Canvas with every root UIManager registers, the fade's background, the loading
	// screen's text and image (it hides itself once found) and the message box (its text and its
	// four buttons handed back).
	internal static GameObject BuildCanvas(out Text _message, out GameObject[] _buttons)
	{
		var canvas = Child(new GameObject("UGuiRoot"), "Canvas", typeof(RectTransform), typeof(Canvas));
		foreach (string root in new[] { "BattleUI", "TalkUI", "ChatWindow", "SubMenu", "Explanation", "MessageBoxUserPolicy",
			"MessageBoxAccountLinking", "MessageBoxImage", "MessageBoxScroll", "ToastMessage", "TouchEffect", "EffectGlow",
			"WebView", "CollisionMask", "GenericMenu" })
		{
			Child(canvas, root, typeof(RectTransform));
		}
		Child(Child(canvas, "FadeUI", typeof(RectTransform)), "BackGround", typeof(RectTransform), typeof(Image));
		var loading = Child(Child(canvas, "LoadingUI", typeof(RectTransform)), "UI", typeof(RectTransform));
		Child(loading, "text", typeof(RectTransform), typeof(Text));
		Child(loading, "image", typeof(RectTransform));
		var box = Child(canvas, "MessageBox", typeof(RectTransform));
		var ui = Child(box, "UI", typeof(RectTransform));
		Child(ui, "base", typeof(RectTransform));
		Child(ui, "Frame", typeof(RectTransform));
		_message = Child(ui, "text", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		Child(box, "Filter", typeof(RectTransform), typeof(Image));
		_buttons = new GameObject[4];
		for (int i = 0; i < _buttons.Length; i++)
		{
			_buttons[i] = Child(ui, "GeneralButton_" + i, typeof(RectTransform), typeof(Image), typeof(CommonButton), typeof(CommonButtonLinker));
			Child(_buttons[i], "button_text", typeof(RectTransform), typeof(Text));
			Child(_buttons[i], "filter", typeof(RectTransform));
		}
		return canvas;
	}

	// A prefab made in the engine's editor, put where the loads look first: the resource cache,
	// emptied of what an earlier start left there.
	internal static GameObject Prefab(string _path, GameObject _object)
	{
		for (ResourceCache cache = ResourceCache.GetCache(_path); cache != null; cache = ResourceCache.GetCache(_path))
		{
			ResourceCache.Release(cache);
			ResourceCache.Release(cache);
		}
		ResourceCache.Register(_path, _object, null);
		return _object;
	}

	// A press on a button, as the touch input hands it on.
	internal static void Press(GameObject _button)
	{
		_button.GetComponent<CommonButton>().GetCallbackEvent()(ButtonEventState.Select, _button, 0);
	}
}
