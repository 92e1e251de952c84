/*
 * Holds one general window button's label, usable flag, escape-key flag and click callback; these
 * are fixed at construction, except that AddCallBack can chain more handlers.
 */
using UnityEngine;

public class ParamGeneralWindowButton {
	public string									textButton				{ get; private set; }
	public bool										canUse					{ get; private set; }
	public bool										isEnableEscapeKey		{ get; private set; }
	public GeneralWindowButtonManager.OnGeneralWindowButton	callbackFunction		{ get; private set; }

	public ParamGeneralWindowButton( string _text, bool _enable, GeneralWindowButtonManager.OnGeneralWindowButton _func, bool _is_enable_escape_key ) {
		textButton			= _text;
		canUse				= _enable;
		callbackFunction	= _func;
		isEnableEscapeKey	= _is_enable_escape_key; 
	}

	public void AddCallBack( GeneralWindowButtonManager.OnGeneralWindowButton _func ) {
		// Extra handlers are appended to the multicast delegate and run after the existing ones.
		if( callbackFunction == null ) {
			callbackFunction = _func;
		} else {
			callbackFunction += _func;
		}
	}
}
