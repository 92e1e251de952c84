/*
 * Collects the settings for one message box: type, text, zoom, backdrop filter alpha, text anchor,
 * overwrite mode and a list of buttons. The constructor supplies defaults and SetParameters
 * replaces them together. AddButtonParamater appends a button only while the list holds at most
 * four, so a sixth or later button is ignored. AddCallBackAll and GetEscapeCalllback work over the
 * buttons added so far.
 */
using UnityEngine;

using System.Collections.Generic;

public class ParamMessageBox
{
    /// <summary>
    /// フィルタの近い色を渡さなくても作成しますよ
    /// </summary>
    public enum AlphaStrength
    {
        /// <summary>
        /// Values other than NONE lie in the 0 to 255 range of an 8-bit alpha channel. CLEAR is the
        /// default set by both the constructor and SetParameters.
        /// </summary>
        CLEAR = 0,
        LIGHT = 80,
        MIDDLE = 123,
        DARK = 200,
        PARFECT = 255,
        NONE = -1
    }

    public enum OverwriteMode
    {
        /// <summary>
        /// Disable is the default, and SetOverwrite is the only way to change it.
        /// </summary>
        Disable = 0,
        Enable
    }
    /// <summary> メッセージボックスのタイプ </summary>
    public MessageBoxType messageType	    { get; private set; }
    /// <summary> 表示するテキストメッセージ </summary>
    public string	      textMessage	    { get; private set; }

    /// <summary> ズームインさせるか </summary>
    public bool	      isZoomIn    	    { get; private set; }	
    /// <summary> フィルタのアルファ値の強さ </summary>
    public AlphaStrength    filterAlpha	    { get; private set; }
    /// <summary> テキストメッセージの表示位置 </summary>
    public TextAnchor	      textAnchor	    { get; private set; }
    /// <summary> メッセージボックスに表示するボタン </summary>
    public ParamGeneralWindowButton[] paramButtons
    {
        // ToArray returns a new array on each call, so changing it does not add, remove or reorder
        // the stored buttons.
        get{ return mcb_param_list.ToArray(); }
    }
    /// <summary> 既存のMessageBoxから置き換わるモード </summary>
    public OverwriteMode overwriteMode { get; private set; }

    /// <summary> メッセージボックスのボタンクラスのリスト </summary>
    private List< ParamGeneralWindowButton > mcb_param_list = new List< ParamGeneralWindowButton >();

    /// <summary>
    /// 初期値
    /// </summary>
    public ParamMessageBox()
    {
        // These defaults match the optional arguments of SetParameters. A box built without
        // calling it has type Selections1 and shows empty text, zoomed in and centred, with a
        // clear filter.
        messageType		    =	MessageBoxType.Selections1;
        textMessage		    =	string.Empty;

        textAnchor		    = TextAnchor.MiddleCenter;
        isZoomIn		    = true;
        filterAlpha		    = AlphaStrength.CLEAR;
        overwriteMode		= OverwriteMode.Disable;
    }

    /// <summary>
    /// パラメータ-を適用させる
    /// </summary>
    public void SetParameters(	MessageBoxType			  _type, string	_message, 
                                bool                      _is_zoom = true, 
                                AlphaStrength             _alpha = AlphaStrength.CLEAR,
                                TextAnchor                _anchor = TextAnchor.MiddleCenter ){
	    messageType = _type;
	    textMessage = _message;
	
	    isZoomIn = _is_zoom;
	    filterAlpha = _alpha;

        textAnchor = _anchor;
    }

    /// <summary>
    /// 上書きかどうか
    /// </summary>
    public void SetOverwrite( OverwriteMode _overwrite_mode )
    {
        overwriteMode = _overwrite_mode;
    }

    /// <summary>
    /// コールバックメソッドを追加
    /// </summary>
    public void AddCallBackAll( GeneralWindowButtonManager.OnGeneralWindowButton _func )
    {
        // Only buttons already in the list receive the callback; buttons added afterwards do not.
        for ( int i = 0; i < mcb_param_list.Count; i++ )
            mcb_param_list[i].AddCallBack( _func );
    }

    /// <summary>
    /// エスケープの時に利用するコールバックを取得
    /// エスケープが有効なボタンがなかった場合はnullを返す
    /// </summary>
    public GeneralWindowButtonManager.OnGeneralWindowButton GetEscapeCalllback()
    {
        // The first button in insertion order with the escape key enabled supplies the callback,
        // and any later ones are ignored.
        for ( int i = 0; i < mcb_param_list.Count;	i++ )
        {
            ParamGeneralWindowButton p = mcb_param_list[i];
            if ( p.isEnableEscapeKey == true )
                return p.callbackFunction;
        }
        return null;
    }


    /// <summary>
    /// パラメータ-をセットする（ボタンのみ）
    /// </summary>
    public void AddButtonParamater(	string			  _text,	bool  _enable, 
                                    GeneralWindowButtonManager.OnGeneralWindowButton _func,
                                    bool              _is_enable_escape_key = false)
    {
        //リストの中のボタン数が定数以下なら
        if ( mcb_param_list.Count <= 4 )
            mcb_param_list.Add( new ParamGeneralWindowButton( _text, _enable, _func, _is_enable_escape_key ) );
    }
}
