/*
 * Controls one on-screen orb display through its OrbTextUI parts. The constructor registers it
 * with OrbTextManager, which immediately writes the current virtual money into it. Release
 * unregisters it and destroys the UI object.
 */
using UnityEngine;

public class OrbText
{
	private readonly OrbTextUI ui_container;

	private readonly Color32 DEFAULT_TEXT_COLOR = new Color32(205, 130, 65, byte.MaxValue);

	public OrbText(OrbTextUI _ui_container)
	{
		ui_container = _ui_container;
		Singleton<OrbTextManager>.Instance.EntryOrbTextObject(this);
	}

	public void Initialize()
	{
	}

	public void Update()
	{
	}

	public void Release()
	{
		Singleton<OrbTextManager>.Instance.RemoveOrbTextObject(this);
		if (null != ui_container && null != ui_container.gameObject)
		{
			UnityEngine.Object.Destroy(ui_container.gameObject);
		}
	}

	public void SetOrbText(string _text = "")
	{
		SetOrbText(_text, DEFAULT_TEXT_COLOR);
	}

	/// <summary>
	/// An empty text also switches the error image on, while a non-empty text leaves the error
	/// image as it was.
	/// </summary>
	public void SetOrbText(string _text, Color _color)
	{
		if (ui_container.Text != null)
		{
			ui_container.Text.text = _text;
			if (_text == string.Empty)
			{
				SetEnableErrorImage(true);
			}
		}
	}

	public void SetEnableErrorImage(bool _enable)
	{
		if (ui_container.ErrorImage != null)
		{
			ui_container.ErrorImage.SetActive(_enable);
		}
	}

	public void SetVisible(bool _enable)
	{
		GameObject visible = ui_container.Visible;
		if (visible != null)
		{
			visible.SetActive(_enable);
		}
	}

	/// <summary>
	/// Enabling makes the button respond and disabling deactivates it; a missing button is ignored.
	/// </summary>
	public void SetActiveButton(bool _enable)
	{
		CommonButton button = ui_container.Button;
		if (button != null)
		{
			if (_enable)
			{
				button.SetResponse();
			}
			else
			{
				button.SetDeactive();
			}
		}
	}

	public void SetLockButton(bool _enable)
	{
		CommonButton button = ui_container.Button;
		if (button != null)
		{
			button.buttonStateLock = _enable;
		}
	}
}
