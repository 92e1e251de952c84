/*
 * Runs the order-receive category menu: five category buttons whose enable state follows which
 * order categories are present, and whose banners come either from the orders themselves or from
 * two fallback banners. Calls must run in order: Initialize sets up the items, positions and
 * banner arrays, LoadBanner loads the fallback textures, and SetDataList then enables categories
 * and builds sprites. Update cycles multi-banner categories through their sprites with a fade at
 * each change. SetEnterItem and Reset move and hide buttons, and OnDestroy destroys the created
 * sprites and unloads every texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrderReceiveCategoryMenuUI : MonoBehaviour, IWindow
{
	[SerializeField]
	private OrderReceiveCategoryItem[] a_category;

	[SerializeField]
	private int under_construction_banner_id;

	[SerializeField]
	private int ticket_banner_id;

	private OrderBanner banner_under_construction;
	private OrderBanner banner_ticket;

	[SerializeField]
	private float BANNER_CHANGE_TIME_SECOND;

	[SerializeField]
	private float FADE_TIME_SECOND;

	/// <summary>
	/// There is one flag per category index; only index 1 takes banners from its orders, and all
	/// others use a fallback banner.
	/// </summary>
	private bool[] a_banner_anime = { false, true, false, false, false };

	private IOrderReceiveCategoryMenuUser menu_user = null;

	public bool IsEnableControll { get; private set; }

	private Vector3[] a_vector;
	private Texture2D[][] aa_banner_texture;
	private Sprite[][] aa_banner_sprite;
	private float banner_change_timer;
	private int banner_anime_count;

	public void Initialize(
		IOrderReceiveCategoryMenuUser _menu_user)
	{
		menu_user = _menu_user;

		// Indices 0 to 4 are used directly, so a_category needs at least five items.
		initialize_item(0, "REGULAR");
		initialize_item(1, "ARAGAMI");
		initialize_item(2, "EXTRA");
		initialize_item(3, "EVENT");
		initialize_item(4, "TICKET");

		a_vector = new Vector3[a_category.Length];
		for (int i = 0; i < a_vector.Length; ++i)
		{
			// Positions are saved so that Reset can put the buttons back after SetEnterItem moves
			// them.
			a_vector[i] = this.get_item_recttransform(i).localPosition;
		}

		aa_banner_texture = new Texture2D[a_category.Length][];
		aa_banner_sprite = new Sprite[a_category.Length][];

		banner_under_construction = new OrderBanner(under_construction_banner_id);
		banner_ticket = new OrderBanner(ticket_banner_id);
    }

	public void LoadBanner(Action _finish)
	{
		if (_finish == null) return;

		List<OrderBanner> _load_list = new List<OrderBanner>();

		_load_list.Add(banner_under_construction);
		_load_list.Add(banner_ticket);

		// Both load callbacks capture this counter; _finish runs when the count reaches the list
		// size, after both loads complete, in whatever order they finish.
		int _load_finish_count = 0;
		for(int i = 0 ; i < _load_list.Count ; ++i) 
		{
			_load_list[i].LoadTextureAsync( i, () => 
			{
				_load_finish_count ++;
				
				if(_load_finish_count >= _load_list.Count)
				{
					_finish();
				}
			});
		}
	}

	public void SetDataList(List<OrderListData> _order_list_data_list)
	{
		set_from_order_list_data(_order_list_data_list);

		set_banner_texture(_order_list_data_list);
	}

	private void initialize_item(int _index, string _text)
	{
		a_category[_index].Initialize(menu_user, _index, _text);
		a_category[_index].SetText(_text);
	}

	public void Reset()
	{
		this.Hide();

		for (int i = 0; i < a_vector.Length; ++i)
		{
			RectTransform item_rect = this.get_item_recttransform(i);
			item_rect.localPosition = a_vector[i];
			this.button_visible(i, true);
		}
	}

	private void set_from_order_list_data(List<OrderListData> _order_list_data_list)
	{
		bool[] is_exist_matching_ids = new bool[a_category.Length];
		for (int i = 0; i < _order_list_data_list.Count; ++i)
		{
			int order_category = _order_list_data_list[i].OrderMasterData.OrderCategory;

			// OrderCategory is 1-based: category 3 marks index 2. Values outside 1 to
			// a_category.Length are ignored.
			order_category--;

			if (0 <= order_category && order_category < a_category.Length)
			{
				is_exist_matching_ids[order_category] = true;
			}
		}

		for (int i = 0; i < a_category.Length; ++i)
		{
			if (is_exist_matching_ids[i])
			{
				a_category[i].SetEnable();
			}
			else
			{
				a_category[i].SetDisable();
			}
		}
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
		IsEnableControll = false;
		
		WindowFocusManager.Instance.CloseWindow(this);
	}

	public void Show(bool _is_tutorial)
	{
		this.gameObject.SetActive(true);
		// IsEnableControll tracks visibility: it is true after Show and false after Hide and
		// OnDestroy.
		IsEnableControll = true;
		
		WindowFocusManager.Instance.OpenWindow(this);

		for (int i = 0; i < a_category.Length; ++i)
		{
			a_category[i].ResetButton();
		}

		if(_is_tutorial)
		{
			UIExplanationManager.Instance.Open(UIExplanationManager.ExplanationType.OrderRecieveMenu);
		}
	}

	public void OnDestroy()
	{
		if(UIExplanationManager.Instance.IsOpen())
		{
			UIExplanationManager.Instance.Close();
		}

		for (int i = 0; i < aa_banner_sprite.Length; ++i)
		{
			// Rows that are still null were never filled by set_banner_texture and hold no
			// sprites.
			if (aa_banner_texture[i] == null)
			{
				continue;
			}

			for (int sprite_num = 0; sprite_num < aa_banner_sprite[i].Length; ++sprite_num)
			{
				if (null != aa_banner_sprite[i][sprite_num])
				{
					UnityEngine.Object.Destroy(aa_banner_sprite[i][sprite_num]);
					aa_banner_sprite[i][sprite_num] = null;
				}
			}
		}

		// Only the sprites created in set_banner_texture are destroyed above; textures are
		// released through the category items and the two fallback banners.
		foreach(OrderReceiveCategoryItem _category in a_category)
		{
			_category.UnloadTexture();
		}

		if(banner_under_construction != null)
		{
			banner_under_construction.UnloadTexture();
		}

		if(banner_ticket != null)
		{
			banner_ticket.UnloadTexture();
		}

		IsEnableControll = false;
		
		WindowFocusManager.Instance.CloseWindow(this);
	}

	public void SetEnterItem(int _index)
	{
		if (_index < 0 || a_category.Length <= _index)
		{
			return;
		}

		for (int i = 0; i < a_vector.Length; ++i)
		{
			if (i == _index)
			{
                // The chosen item moves to the saved position of item 0, and every other button is
                // hidden.
                a_category[i].SetPositionMove(a_vector[0]);
                continue;
			}

			this.button_visible(i, false);
		}

        if(UIExplanationManager.Instance.IsOpen())
        {
            UIExplanationManager.Instance.Trigger();
        }
	}

	private RectTransform get_item_recttransform(int _index)
	{
		if (_index < 0 || a_category.Length <= _index)
		{
			return null;
		}
		
		// Buttons are found by name: index 0 looks up Button01, and index 4 looks up Button05.
		return this.gameObject.transform.Find("Button0" + (_index + 1)).GetComponent<RectTransform>();
	}

	private void button_visible(int _index, bool _visible)
	{
		if (_index < 0 || a_category.Length <= _index)
		{
			return;
		}
		
		this.gameObject.transform.Find("Button0" + (_index + 1)).gameObject.SetActive(_visible);
	}

	private void set_banner_texture(List<OrderListData> _order_list_data_list)
	{
		for (int category_id = 0; category_id < aa_banner_texture.Length; ++category_id)
		{
			// Orders are grouped by their banner's category index, then reduced to the first order
			// of each sub-category group.
			List<OrderListData> order_list_datas = _order_list_data_list.FindAll(a => a.orderBanner.orderCategoryIndex == category_id);

			List<OrderListData> m_order_list_datas = new List<OrderListData>();
			foreach(OrderListData _category in order_list_datas)
			{
				if(m_order_list_datas.Find(a => a.OrderSubCategoryGroupId == _category.OrderSubCategoryGroupId) == null)
				{
					m_order_list_datas.Add(_category);
				}
			}

			// Example: index 1 with orders in groups 10, 10 and 20 gets two sprites. A category
			// with no orders, or any category other than index 1, gets one sprite from a fallback
			// banner.
			if (a_banner_anime[category_id] && 0 < m_order_list_datas.Count) 
			{
				aa_banner_texture[category_id] = new Texture2D[m_order_list_datas.Count];
				for (int i = 0; i < m_order_list_datas.Count; ++i)
				{
					aa_banner_texture[category_id][i] = m_order_list_datas[i].orderBanner.textureCategory;
				}

				aa_banner_sprite[category_id] = new Sprite[m_order_list_datas.Count];
				for (int i = 0; i < m_order_list_datas.Count; ++i)
				{
					Texture2D texture = aa_banner_texture[category_id][i];
					Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
					aa_banner_sprite[category_id][i] = sprite;
				}
			}
			else
			{
                Texture2D texture = null;

                switch((OrderBanner.EnumOrderCategoryId)(category_id + 1))
                {
                    case OrderBanner.EnumOrderCategoryId.Regular:
                    case OrderBanner.EnumOrderCategoryId.Extra:
                    case OrderBanner.EnumOrderCategoryId.Aragami:
                    case OrderBanner.EnumOrderCategoryId.Event:
                    // Every category but Ticket falls back to the under-construction banner here.
                    default:
                        texture = banner_under_construction.textureCategory;
                        break;
                    case OrderBanner.EnumOrderCategoryId.Ticket:
                        texture = banner_ticket.textureCategory;
                        break;
                }
				
				aa_banner_texture[category_id] = new Texture2D[1];
                // Throws if that banner is not loaded, so LoadBanner must finish before
                // SetDataList.
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                aa_banner_texture[category_id][0] = texture;
                aa_banner_sprite[category_id] = new Sprite[1];
				aa_banner_sprite[category_id][0] = sprite;
			}
		}

		for (int i = 0; i < a_category.Length; ++i)
		{
			if (aa_banner_sprite[i] == null)
			{
				continue;
			}

			// Sprite 0 is shown at once; Update cycles through the rest.
			a_category[i].SetBannerSprite(aa_banner_sprite[i][0]);
		}
	}

	public void Update()
	{
		// This is null only before Initialize; after that, rows with no sprites yet are skipped
		// below.
		if (aa_banner_sprite == null)
		{
			return;
		}

		banner_change_timer += Time.deltaTime;

		this.update_banner_fade(
			banner_change_timer % BANNER_CHANGE_TIME_SECOND,
			BANNER_CHANGE_TIME_SECOND);

		// Example with a 5 s change time: at 12 s the fade timer is 2 and the count is 2, so a
		// category with three sprites shows sprite 2 and one with two sprites shows sprite 0.
		banner_anime_count = (int)(banner_change_timer / BANNER_CHANGE_TIME_SECOND);

		for (int i = 0; i < a_category.Length; ++i)
		{
			if (aa_banner_sprite[i] == null)
			{
				continue;
			}

			int banner_index = banner_anime_count % aa_banner_sprite[i].Length;
			a_category[i].SetBannerSprite(aa_banner_sprite[i][banner_index]);
		}
	}

	private void update_banner_fade(float _timer, float _fade_loop_time)
	{
		if (aa_banner_texture == null)
		{
			return;
		}

		float alpha = 1;

		// Example with a 1 s fade and a 5 s loop: 0.5 s gives alpha 0.5 while rising, 4.5 s gives
		// 0.5 while falling, and anything between 1 and 4 s stays at 1.
		if (_timer < FADE_TIME_SECOND)
		{
			alpha = _timer / FADE_TIME_SECOND;
		}
		else if (_timer > _fade_loop_time - FADE_TIME_SECOND)
		{
			float fade_timer = _timer - (_fade_loop_time - FADE_TIME_SECOND);
			alpha = 1.0f - fade_timer / FADE_TIME_SECOND;
		}

		for (int i = 0; i < a_category.Length; ++i)
		{
			// Single-banner categories are skipped, so they are never faded.
			if (aa_banner_texture[i] == null ||
			    aa_banner_texture[i].Length <= 1)
			{
				continue;
			}
			
			a_category[i].SetBannerFade(alpha);
		}
	}

	public WindowPriority Priority 
	{
		get { return WindowPriority.OrderReceiveCategory; }
	}

	public void OnEscape()
	{
		// Escape is handed to the menu user set in Initialize.
		menu_user.CategoryOnEscape();
	}
}
