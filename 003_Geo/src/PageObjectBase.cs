/*
 * Base for the page objects that AttachPage toggles; subclasses react when their page is shown or
 * hidden.
 */
using UnityEngine;

public abstract class PageObjectBase : MonoBehaviour
{
	public abstract void OnChangePageNotifier( bool _is_active );
}
