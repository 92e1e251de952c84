/*
 * Shows one order in the scrolling order list: SetData fills the banner image, the remaining-time
 * text and its belt, and hides the whole object when it is given null. A tap on the button passes
 * the bound OrderListData to the callback set by RegisterCallback, and OnDestroy unloads the
 * texture behind the sprite on display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OrderListContent : MonoBehaviour
{
	[SerializeField]
	private CommonButton content_button;

	[SerializeField]
	private Image image;

	[SerializeField]
	private Text close_time_text;

	[SerializeField]
	private GameObject close_time_belt;

	private Action<OrderListData> select_content_button_callback;

	public OrderListData orderListData { get; private set; }

	public CommonButton contentButton { get { return this.content_button; } }

	public void RegisterCallback(Action<OrderListData> _select_content_callback)
	{
		select_content_button_callback = _select_content_callback;
	}

	public void SetData(OrderListData _data)
	{
		orderListData = _data;

		if (null != _data)
		{
			// The data object keeps a reference to the Image of the row that currently shows it.
			orderListData.image = image;
		}

		if (null != close_time_text && null != _data)
		{
			close_time_text.text = _data.closeTimeText;
		}

        bool set_active = ! (null == _data);
        if (gameObject.activeSelf != set_active)
        {
            gameObject.SetActive(set_active);
        }

		bool close_time_belt_active
			= null != _data && ! _data.nonLimit;
		if (null != close_time_belt)
		{
			close_time_belt.SetActive(close_time_belt_active);
		}

		if (_data == null)
		{
			content_button.SetResponse(on_select_content_button);
			content_button.SetDestinationColor();
			return;
		}

		content_button.SetResponse(() =>
		{
			on_select_content_button();
		});

		content_button.SetDestinationColor();

		this.set_banner_texture(_data.orderBanner.textureOrder);

		if (OrderReceiveMenuManager.Instance.isTutorial 
			&& orderListData.OrderId != 1)
		{
			content_button.SetDeactive();
		}
	}

	private void set_banner_texture(Texture2D _texture)
	{
		if (null != image)
		{
			if (null != _texture)
			{
				Sprite sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), Vector2.zero);
				image.sprite = sprite;
				// The sprite's pivot is its bottom-left corner. A white tint shows the texture
				// unchanged, and a black tint blanks the Image when no texture is given.
				image.color = new Color(1, 1, 1);
			}
			else
			{
				image.sprite = null;
				image.color = new Color(0, 0, 0);
			}
		}
	}

    private void on_select_content_button()
    {
        if (null != select_content_button_callback)
        {
            select_content_button_callback(orderListData);
        }
        content_button.SetResponse(on_select_content_button);
    }

	public void OnDestroy()
	{
		if (null != image && null != image.sprite && null != image.sprite.texture)
		{
			Resources.UnloadAsset(image.sprite.texture);
		}
	}
}
