using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The first scene's UI canvas is made in the engine's editor and not held in the repo: tests stand
// in for it with bare objects, the names and components the UI managers look up, no art.
internal static class EditorUi
{
	// A child object; its components are added once it is in place, so under an inactive parent
	// they wake with the tree, as a scene's objects do.
	internal static GameObject Child(GameObject _parent, string _name, params Type[] _components)
	{
		var go = new GameObject(_name);
		go.transform.SetParent(_parent.transform);
		foreach (Type component in _components) go.AddComponent(component);
		return go;
	}

	// A reference the engine's editor sets on a component.
	internal static void Set(object _owner, string _field, object _value)
	{
		_owner.GetType().GetField(_field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_owner, _value);
	}

	// UGuiRoot/Canvas with every root UIManager registers but the message box, the fade's background
	// and the loading screen's text and image (it hides itself once found). It is built inactive
	// with what _build adds, so the editor's references are in place before anything wakes.
	internal static GameObject BuildCanvas(Action<GameObject> _build = null)
	{
		var root = new GameObject("UGuiRoot");
		root.SetActive(false);
		var canvas = Child(root, "Canvas", typeof(RectTransform), typeof(Canvas));
		foreach (string name in new[] { "BattleUI", "TalkUI", "ChatWindow", "SubMenu", "Explanation", "MessageBoxUserPolicy",
			"MessageBoxAccountLinking", "MessageBoxImage", "MessageBoxScroll", "ToastMessage", "TouchEffect", "EffectGlow",
			"WebView", "CollisionMask", "GenericMenu" })
		{
			Child(canvas, name, typeof(RectTransform));
		}
		Child(Child(canvas, "FadeUI", typeof(RectTransform)), "BackGround", typeof(RectTransform), typeof(Image));
		var loading = Child(Child(canvas, "LoadingUI", typeof(RectTransform)), "UI", typeof(RectTransform));
		Child(loading, "text", typeof(RectTransform), typeof(Text));
		Child(loading, "image", typeof(RectTransform));
		_build?.Invoke(canvas);
		root.SetActive(true);
		return canvas;
	}

	// The message box on the canvas: its text, and its four buttons handed back in the order of the
	// answers given.
	internal static GameObject[] MessageBox(GameObject _canvas, out Text _message)
	{
		var box = Child(_canvas, "MessageBox", typeof(RectTransform));
		var ui = Child(box, "UI", typeof(RectTransform));
		Child(ui, "base", typeof(RectTransform));
		Child(ui, "Frame", typeof(RectTransform));
		_message = Child(ui, "text", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		Child(box, "Filter", typeof(RectTransform), typeof(Image));
		var buttons = new GameObject[4];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i] = Child(ui, "GeneralButton_" + i, typeof(RectTransform), typeof(Image), typeof(CommonButton), typeof(CommonButtonLinker));
			Child(buttons[i], "button_text", typeof(RectTransform), typeof(Text));
			Child(buttons[i], "filter", typeof(RectTransform));
		}
		return buttons;
	}

	// A prefab or an asset made in the engine's editor, put where the loads look first: the resource
	// cache, emptied of what an earlier start left there.
	internal static T Prefab<T>(string _path, T _object) where T : UnityEngine.Object
	{
		for (ResourceCache cache = ResourceCache.GetCache(_path); cache != null; cache = ResourceCache.GetCache(_path))
		{
			ResourceCache.Release(cache);
			ResourceCache.Release(cache);
		}
		ResourceCache.Register(_path, _object, null);
		return _object;
	}

	// A model prefab made in the engine's editor: its Chara and Move parts with their legacy
	// Animation, no mesh or clips.
	internal static GameObject Model(string _path, string _name)
	{
		GameObject model = Prefab(_path, new GameObject(_name));
		foreach (string part in new[] { "Chara", "Move" }) Child(model, part, typeof(Animation));
		return model;
	}

	// A press on a button, as the touch input hands it on.
	internal static void Press(GameObject _button)
	{
		_button.GetComponent<CommonButton>().GetCallbackEvent()(ButtonEventState.Select, _button, 0);
	}
}
