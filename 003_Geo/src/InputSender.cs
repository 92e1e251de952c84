/*
 * Draws an immediate-mode text box with send and cancel buttons, scaled by
 * UIManager.RelativeUIScale, while display is on. Switch toggles display and installs or clears
 * the send callback to match. Pressing send passes the current text to that callback, and either
 * button hides the box and clears the callback. The class is not a component, so a host must call
 * OnGUI from its own GUI pass.
 */
using System;
using UnityEngine;


/// <summary>
/// 送信するだけのUI
/// </summary>
public class InputSender
{
    /// <summary>
    /// 表示するか
    /// </summary>
    bool enableDisplay = false;

    /// <summary>
    /// 送信時のアクション
    /// </summary>
    Action<string> sendAction = null;

    /// <summary>
    /// 文字列
    /// </summary>
    string inputText = string.Empty;

    /// <summary>
    /// 切り替え
    /// </summary>
    public bool Switch(System.Action<string> sendAction)
    {
        enableDisplay = !enableDisplay;
        if (enableDisplay)
        {
            SetAction(sendAction);
        }
        else
        {
            ClearAction();
        }
        return enableDisplay;
    }

    /// <summary>
    /// アクションを登録
    /// </summary>
    /// <param name="action"></param>
    public void SetAction(Action<string> action)
    {
        sendAction = action;
    }

    /// <summary>
    /// 送信時のアクションをクリア
    /// </summary>
    public void ClearAction()
    {
        sendAction = null;
    }

    const int FontSize = 40;
    /// <summary>
    /// 表示
    /// </summary>
    public void OnGUI()
    {
        if (!enableDisplay)
        {
            return;
        }

        var se = new GUIStyle(GUI.skin.textArea);
        se.fontSize = (int)( FontSize * UIManager.RelativeUIScale );
        // The text is kept between frames and after sending, so reopening the box shows the last
        // entry.
        inputText = GUI.TextArea(new Rect(10 * UIManager.RelativeUIScale, 700 * UIManager.RelativeUIScale, 1510 * UIManager.RelativeUIScale, 60 * UIManager.RelativeUIScale), inputText, se);
        // Positions are given in a reference layout and multiplied by the scale; for example, at
        // scale 0.5 the send button sits at x 755, y 350 and measures 100 by 30.
        if (GUI.Button(new Rect(1510 * UIManager.RelativeUIScale, 700 * UIManager.RelativeUIScale, 200 * UIManager.RelativeUIScale, 60 * UIManager.RelativeUIScale), "送信"))
        {
            if (sendAction != null)
            {
                sendAction(inputText);
            }
            enableDisplay = false;
            ClearAction();
        }
        if (GUI.Button(new Rect(1710 * UIManager.RelativeUIScale, 700 * UIManager.RelativeUIScale, 200 * UIManager.RelativeUIScale, 60 * UIManager.RelativeUIScale), "やめる"))
        {
            enableDisplay = false;
            ClearAction();
        }
    }
}
