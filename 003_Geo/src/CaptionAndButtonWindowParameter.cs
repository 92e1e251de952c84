/*
 * Collects what CaptionAndButtonWindow.Show displays: caption, label and its style, buttons in add
 * order, an optional hosted object with its return transform, and the escape callback.
 */
using UnityEngine;

using System.Collections.Generic;

//--------------------------------
public class CaptionAndButtonWindowParameter
{
	public class ButtonParameter
	{
		public ButtonParameter(string _button_text, CommonButton.CommonCallback _callback)
		{
			buttonText = _button_text;
			callbackEvent = _callback;
		}
		public CommonButton.CommonCallback callbackEvent { get; private set; }
		public string buttonText { get; private set; }
	}
	public ButtonParameter[] arrayButtonCallback
	{
		get
		{
			// Null until a button is added; otherwise a new array each call, in add order, so the
			// first added becomes Button_1.
			if(list_callback == null){ return null; }
			return list_callback.ToArray();
		}
	}
	public string captionText { get; private set; }
	public string labelText { get; private set; }
	public GameObject showObject { get; private set; }
	public Transform removeTransformTarget { get; private set; }

	public CaptionAndButtonWindow.LabelType labelType { get; private set; }

    public CommonButton.CommonCallback escapeCallback { get; private set; }

    //--------------------------------
    private List<ButtonParameter> list_callback;
    
    //--------------------------------
    public CaptionAndButtonWindowParameter()
    {
    	showObject = null;
    	escapeCallback = null;
    }
    
    //--------------------------------
    public void AddButtonParameter(
    	string _text,
    	CommonButton.CommonCallback _callback,
    	bool _is_escape=false)
    {
    	if(list_callback == null)
    	{ list_callback = new List<ButtonParameter>(); }
    	
    	list_callback.Add(new ButtonParameter(_text, _callback));

    	// Only the first button flagged as escape is kept; it is the same delegate the button
    	// runs.
    	if(_is_escape && escapeCallback == null)
    	{ escapeCallback = _callback; }
    }
    
    public void SetCaption(string _text)
    {
    	captionText = _text;
    }

    public void SetLabel(string _label, CaptionAndButtonWindow.LabelType _type)
    {
    	labelText = _label;
		labelType = _type;
    }
    
	public void SetGameObject(GameObject _show_object, Transform _remove_transform_target)
	{
		// With a null return target, the window destroys the hosted object when finalizing it.
		showObject = _show_object;
		removeTransformTarget = _remove_transform_target;
	}
}
