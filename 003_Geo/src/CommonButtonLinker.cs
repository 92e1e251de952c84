/*
 * Connects a CommonButton to UIManager: Awake takes the button's callback, Start registers the
 * GameObject and that callback, and OnDestroy removes the callback while UIManager still exists.
 */
using UnityEngine;

/// <summary>
/// CommonButton 使用時に UIOnClickHandler と連携するために使用.
/// </summary>
[RequireComponent( typeof(CommonButton), typeof(UIOnClickHandler) )]
public class CommonButtonLinker : MonoBehaviour 
{
    #region Variable
    //コールバック
    OnButtonEvent   callback;
    #endregion

    #region Unity callback

    /// <summary>
    /// Awake
    /// </summary>
    private void    Awake()
    {
        Transform tr = this.transform;
        CommonButton button = tr.GetComponent<CommonButton>();
        // Cached once, so OnDestroy removes the same delegate that Start added.
        callback = button.GetCallbackEvent();
    }

    /// <summary>
    /// Start
    /// </summary>
    private void	Start()
    {
        UIManager.Instance.AddButton( gameObject );
        UIManager.Instance.AddButtonEvent( callback );
    }

    /// <summary>
    /// Update
    /// </summary>
    private void	Update()
    {
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    private void	OnDestroy()
    {
        if ( null == callback || false == SingletonMonoBehaviour<UIManager>.IsEntity )
        {
            return;
        }
        UIManager.Instance.DelButtonEvent( callback );
    }

    #endregion
}
