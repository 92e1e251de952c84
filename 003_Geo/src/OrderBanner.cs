/*
 * Loads up to two banner textures for an order, one after another, through asynchronous resource
 * requests, and then calls one completion callback. LoadTextureAsync stores the callback and
 * kickback ID and starts the category-side load. That load's callback chains into the order
 * texture load unless the category is None. Every loaded ResourceHolder goes into one
 * ResourceHolderManager, and UnloadTexture releases those holders and unloads both textures.
 */
using UnityEngine;
using System;
using Geo.MasterData;

/// <summary>
/// クエストバナー.
/// </summary>
public class OrderBanner
{
    /// <summary>
    /// Regular is 1 and the following members take 2 through 5 in order. None (0) is what the
    /// single-argument constructor uses.
    /// </summary>
    public enum EnumOrderCategoryId
    {
        None = 0,
        Regular = 1,
        Aragami ,
        Extra ,
        Event ,
        Ticket
    }

    /// <summary>
    /// ルートフォルダー.
    /// </summary>
    private const string PATH_BANNER_ROOT = "OrderMenuBanner/";

    /// <summary>
    /// カテゴリーIDテクスチャ.
    /// </summary>
    private static readonly string CATEGORY_ID_TEXTURE_PATH = "OrderCategory/v_banner_";

    /// <summary>
    /// クエストIDテクスチャ.
    /// </summary>
    private static readonly string ORDER_ID_TEXTURE_PATH = "OrderBanner/h_banner_";

    /// <summary>
    /// セグメントID.
    /// </summary>
    private readonly EnumOrderCategoryId order_category_id;

    /// <summary>
    /// オーダーバナーID.
    /// </summary>
    private readonly int order_banner_id;

    private Texture2D texture_category = null;
    private Texture2D texture_order = null;

    private ResourceHolderManager resource_holder_manager = new ResourceHolderManager();

    private int load_kickback_id = 0;
    private Action finish_callback = null;

    public int orderCategoryIndex
    {
        // Converts the category to a zero-based index: Regular gives 0, Ticket gives 4, and None
        // gives -1.
        get { return (int)order_category_id - 1; }
    }

    public Texture2D textureCategory
    {
        get { return texture_category; }
    }

    public Texture2D textureOrder
    {
        get { return texture_order; }
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="_order_category_id">セグメントID.</param>
    /// <param name="_order_banner_id">クエストバナーID.</param>
    public OrderBanner(int _order_category_id, int _order_banner_id)
    {
        // The integer is cast without a range check, so a value outside 0 to 5 becomes an unnamed
        // enum value. That value is not None, so it still leads on to the order texture load.
        order_category_id = (EnumOrderCategoryId)_order_category_id;
        order_banner_id = _order_banner_id;
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="_order_banner_id">クエストバナーID.</param>
    public OrderBanner(int _order_banner_id)
    {
		// With None, the load chain stops after the category-side texture and textureOrder stays
		// null.
		order_category_id = EnumOrderCategoryId.None;
        order_banner_id = _order_banner_id;
    }

    public void LoadTextureAsync(int _load_kickback_id, Action _finish_callback)
    {
        // Without a callback nothing is loaded and no stored state changes.
        if (null == _finish_callback)
        {
            return;
        }

        // Both load callbacks read these shared fields, so calling again before the chain finishes
        // replaces the callback and kickback ID used for the rest of the chain.
        finish_callback = _finish_callback;
        load_kickback_id = _load_kickback_id;

        this.load_category_texture();
    }

    private void load_category_texture()
    {
        string texture_file_path = this.get_texture_category_name();
        if (null == texture_file_path)
        {
            this.finish_callback();
            return;
        }

        Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D>(texture_file_path, load_kickback_id, load_category_texture_callback, ResourceManager.ResourceLocation.Auto);
    }

    private void load_category_texture_callback(ResourceHolder _load_object, int _kickback_id)
    {
        // The holder is kept even when no texture can be taken from it, so UnloadTexture still
        // releases it.
        resource_holder_manager.Add(_load_object);

        Texture2D load_texture = ResourceHolder.GetResource<Texture2D>(_load_object);
        // A missing texture leaves textureCategory as it was, and the chain continues as if the
        // load had worked.
        if (null == load_texture)
        {
            // NOTE : エラーコールバック.
        }
        else
        {
            texture_category = load_texture;
        }

        // ホーム用テクスチャフラグが立っていない場合は終了.
        if (order_category_id == EnumOrderCategoryId.None)
        {
            finish_callback();
            return;
        }

        this.load_order_texture();
    }

    private void load_order_texture()
    {
        string texture_file_path = this.get_texture_order_name();
        if (null == texture_file_path)
        {
            this.finish_callback();
            return;
        }

        Singleton<ResourceManager>.Instance.LoadResourceAsync<Texture2D>(texture_file_path, load_kickback_id, load_order_texture_callback, ResourceManager.ResourceLocation.Auto);
    }

    private void load_order_texture_callback(ResourceHolder _load_object, int _kickback_id)
    {
        resource_holder_manager.Add(_load_object);

        Texture2D load_texture = ResourceHolder.GetResource<Texture2D>(_load_object);
        if (null == load_texture)
        {
            // NOTE : エラーコールバック.
        }
        else
        {
            texture_order = load_texture;
        }

        // The completion callback runs here whether or not the order texture was obtained.
        this.finish_callback();
    }

    /// <summary>
    /// テクスチャアンロード.
    /// </summary>
    public void UnloadTexture()
    {
        // NOTE : 各ResourceHolderにRelease().
        resource_holder_manager.Release();

        // NOTE : resources folder内のものはUnloadAsset().
        if (null != texture_category)
        {
            // After the holders are released, each texture is also unloaded and its field cleared,
            // so the properties return null.
            Resources.UnloadAsset(texture_category);
            texture_category = null;
        }

        if (null != texture_order)
        {
            Resources.UnloadAsset(texture_order);
            texture_order = null;
        }
    }

    /// <summary>
    /// テクスチャ名取得.
    /// </summary>
    /// <returns></returns>
    private string get_texture_category_name()
    {
        // NOTE : "OrderMenuBanner/OrderCategory/v_banner_0000".
        string name_head = CATEGORY_ID_TEXTURE_PATH;

        // "D4" pads to at least four digits: banner ID 12 gives "0012", while 12345 stays "12345".
        string name_tail = order_banner_id.ToString("D4");

        string hartman_id = OrderBanner.PATH_BANNER_ROOT + name_head + name_tail;
        return hartman_id;
    }

    /// <summary>
    /// テクスチャ名取得.
    /// </summary>
    /// <returns></returns>
    private string get_texture_order_name()
    {
        string name_head = ORDER_ID_TEXTURE_PATH;

        string name_tail = order_banner_id.ToString("D4");

        // For banner ID 12 this gives "OrderMenuBanner/OrderBanner/h_banner_0012". Both paths are
        // built from the banner ID, not the category.
        string hartman_id = OrderBanner.PATH_BANNER_ROOT + name_head + name_tail;
        return hartman_id;
    }
}
