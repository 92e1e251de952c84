using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Geo.Tests
{
    public class UiTests
    {
        [Fact]
        public void CommonButton_ClickReachesHandlerOnlyWhileResponsiveAndShown()
        {
            EngineHost.Reset();
            var go = new GameObject("Button");
            var button = go.AddComponent<CommonButton>();
            OnButtonEvent click = button.GetCallbackEvent();
            int got = -1;

            button.SetResponse(n => got = n, 3);
            click(ButtonEventState.Select, new GameObject("Other"), 0);
            Assert.Equal(-1, got);
            click(ButtonEventState.Select, go, 0);
            Assert.Equal(3, got);

            got = -1;
            click(ButtonEventState.Select, go, 0);   // a press leaves it waiting for SetResponse
            Assert.Equal(-1, got);

            button.SetResponse(n => got = n, 4);
            button.SetDeactive();
            click(ButtonEventState.Select, go, 0);
            Assert.Equal(-1, got);

            button.SetResponse(n => got = n, 5);
            go.SetActive(false);
            click(ButtonEventState.Select, go, 0);
            Assert.Equal(-1, got);
        }

        private static GameObject child(GameObject _parent, string _name, params System.Type[] _components)
        {
            var go = new GameObject(_name, _components);
            go.transform.SetParent(_parent.transform);
            return go;
        }

        [Fact]
        public void MessageBox_OpenedThroughItsManager_GivesTheChosenAnswer()
        {
            EngineHost.Reset();
            var canvas = child(new GameObject("UGuiRoot"), "Canvas", typeof(RectTransform), typeof(Canvas));
            foreach (string root in new[] { "BattleUI", "TalkUI", "ChatWindow", "SubMenu", "Explanation", "MessageBoxUserPolicy",
                "MessageBoxAccountLinking", "MessageBoxImage", "MessageBoxScroll", "ToastMessage", "TouchEffect", "EffectGlow",
                "FadeUI", "LoadingUI", "WebView", "CollisionMask", "GenericMenu" })
            {
                child(canvas, root, typeof(RectTransform));
            }
            var box = child(canvas, "MessageBox", typeof(RectTransform));
            var ui = child(box, "UI", typeof(RectTransform));
            child(ui, "base", typeof(RectTransform));
            child(ui, "Frame", typeof(RectTransform));
            child(ui, "text", typeof(RectTransform), typeof(UnityEngine.UI.Text));
            child(box, "Filter", typeof(RectTransform), typeof(UnityEngine.UI.Image));
            var buttons = new GameObject[4];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = child(ui, "GeneralButton_" + i, typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(CommonButton), typeof(CommonButtonLinker));
                child(buttons[i], "button_text", typeof(RectTransform), typeof(UnityEngine.UI.Text));
                child(buttons[i], "filter", typeof(RectTransform));
            }
            MessageBoxManager manager = MessageBoxManager.Instance;
            EngineHost.Frames(2);

            string answer = null;
            var param = new ParamMessageBox();
            param.SetParameters(MessageBoxType.Selections2, "Save?");
            param.AddButtonParamater("Yes", true, () => answer = "yes");
            param.AddButtonParamater("No", true, () => answer = "no", true);
            Assert.Equal(1, manager.CreateMessageBox(param));
            Assert.True(manager.isAwake);

            buttons[1].GetComponent<CommonButton>().GetCallbackEvent()(ButtonEventState.Select, buttons[1], 0);
            buttons[0].GetComponent<CommonButton>().GetCallbackEvent()(ButtonEventState.Select, buttons[0], 0);
            Assert.Equal("no", answer);
            EngineHost.Frames(20);
            Assert.False(manager.isAwake);
        }

        private class Menu : IMenuBehaviour
        {
            private readonly List<string> log;
            private readonly string name;
            public Menu(string _name, MenuHierarchyType _type, List<string> _log) { name = _name; hierarchyType = _type; log = _log; }
            public MenuHierarchyType hierarchyType { get; private set; }
            public void Update() { }
            public void OnExecute() { log.Add(name + ":open"); }
            public bool OnClose() { log.Add(name + ":close"); return true; }
            public void OnForceClose() { log.Add(name + ":force"); }
            public void OnSuspendMenu() { log.Add(name + ":suspend"); }
            public void OnResumMenu() { log.Add(name + ":resume"); }
        }

        [Fact]
        public void MenuExecutor_StacksByHierarchyAndForceClosesAll()
        {
            var log = new List<string>();
            var executor = new MenuExecutorManager();
            executor.Execute(new Menu("sub", MenuHierarchyType.SubMenu, log));
            executor.Execute(new Menu("box", MenuHierarchyType.MessageBox, log));

            Assert.True(executor.CloseCurrentMenu());
            executor.Execute(new Menu("err", MenuHierarchyType.ErrorDialogBox, log));
            executor.Execute(new Menu("sub2", MenuHierarchyType.SubMenu, log));   // its hierarchy waits suspended
            executor.ForceCloseAll();

            Assert.Equal(new[] { "sub:open", "sub:suspend", "box:open", "box:close", "sub:resume",
                                 "sub:suspend", "err:open", "err:force", "sub:force" }, log);
            Assert.False(executor.CloseCurrentMenu());
        }

        private class Window : IWindow
        {
            public int escapes;
            public Window(WindowPriority _priority) { Priority = _priority; }
            public WindowPriority Priority { get; private set; }
            public bool IsEnableControll { get { return true; } }
            public void OnEscape() { escapes++; }
        }

        [Fact]
        public void WindowFocus_EscapeGoesToTheHighestPriorityOpenWindow()
        {
            var focus = new WindowFocusManager();
            var dialog = new Window(WindowPriority.ErrorDialog);
            var menu = new Window(WindowPriority.SubMenu);
            focus.OpenWindow(dialog);
            focus.OpenWindow(menu);
            focus.OnEscapeEvent();
            focus.CloseWindow(dialog);
            focus.OnEscapeEvent();
            Assert.Equal(1, dialog.escapes);
            Assert.Equal(1, menu.escapes);
        }
    }
}
