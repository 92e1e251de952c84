/*
 * Tests of the UI plumbing: a CommonButton's callback reaching its handler, a message box opened
 * through MessageBoxManager on an editor-built canvas, MenuExecutorManager's suspend, resume and
 * force-close order, and WindowFocusManager routing escape by priority. The button and message box
 * tests reset the engine host first. The menu and window tests use plain stubs that log or count
 * what the managers call on them.
 */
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
            // The test drives the button by calling this event directly with a state, the pressed
            // object and an integer.
            OnButtonEvent click = button.GetCallbackEvent();
            int got = -1;

            // SetResponse arms the handler with the value it is given. A Select on another object
            // leaves got at -1, and one on the button's own object delivers 3.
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
            // A hidden GameObject blocks the press even though SetResponse was called just before.
            go.SetActive(false);
            click(ButtonEventState.Select, go, 0);
            Assert.Equal(-1, got);
        }

        [Fact]
        public void MessageBox_OpenedThroughItsManager_GivesTheChosenAnswer()
        {
            EngineHost.Reset();
            GameObject[] buttons = null;
            EditorUi.BuildCanvas(_canvas => buttons = EditorUi.MessageBox(_canvas, out _));
            MessageBoxManager manager = MessageBoxManager.Instance;
            EngineHost.Frames(2);

            string answer = null;
            var param = new ParamMessageBox();
            param.SetParameters(MessageBoxType.Selections2, "Save?");
            param.AddButtonParamater("Yes", true, () => answer = "yes");
            param.AddButtonParamater("No", true, () => answer = "no", true);
            Assert.Equal(1, manager.CreateMessageBox(param));
            Assert.True(manager.isAwake);

            EditorUi.Press(buttons[1]);
            EditorUi.Press(buttons[0]);
            // Two presses in a row leave the answer at "no", and within 20 frames the box is no
            // longer awake.
            Assert.Equal("no", answer);
            EngineHost.Frames(20);
            Assert.False(manager.isAwake);
        }

        /// <summary>
        /// A menu stub that records each call from MenuExecutorManager into the shared log as
        /// name:event, so the order of opens, suspends, resumes and closes can be checked.
        /// </summary>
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
            // A MessageBox over a SubMenu suspends the submenu before the box opens.
            executor.Execute(new Menu("box", MenuHierarchyType.MessageBox, log));

            Assert.True(executor.CloseCurrentMenu());
            // After the box closes and sub resumes, an ErrorDialogBox suspends sub again. sub2
            // logs nothing, so it is not opened while the dialog is up.
            executor.Execute(new Menu("err", MenuHierarchyType.ErrorDialogBox, log));
            executor.Execute(new Menu("sub2", MenuHierarchyType.SubMenu, log));   // its hierarchy waits suspended
            // Menus are force-closed from the top down, err then sub, and sub2 gets no call;
            // afterwards nothing is left to close.
            executor.ForceCloseAll();

            Assert.Equal(new[] { "sub:open", "sub:suspend", "box:open", "box:close", "sub:resume",
                                 "sub:suspend", "err:open", "err:force", "sub:force" }, log);
            Assert.False(executor.CloseCurrentMenu());
        }

        [Fact]
        public void MenuExecutor_SameHierarchyMenusStackAndAllOpen()
        {
            var log = new List<string>();
            var executor = new MenuExecutorManager();
            // Menus of one hierarchy stack too: each new one suspends the last, and each close
            // resumes the one below, so a ends resumed and still open.
            executor.Execute(new Menu("a", MenuHierarchyType.SubMenu, log));
            executor.Execute(new Menu("b", MenuHierarchyType.SubMenu, log));
            executor.Execute(new Menu("c", MenuHierarchyType.SubMenu, log));

            Assert.True(executor.CloseCurrentMenu());
            Assert.True(executor.CloseCurrentMenu());
            Assert.Equal(new[] { "a:open", "a:suspend", "b:open", "b:suspend", "c:open",
                                 "c:close", "b:resume", "b:close", "a:resume" }, log);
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
            // The ErrorDialog window opened first still takes the escape ahead of the later
            // SubMenu. Once it is closed the next escape reaches the menu, so each counts one.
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
