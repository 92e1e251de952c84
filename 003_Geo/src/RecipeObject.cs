/*
 * Shows a crafting recipe as up to five material rows, each with an icon, a name, the held amount
 * and the needed amount. RecipeObject finds the rows RecipeItem_0 to RecipeItem_4 under its root
 * and wraps each in a RecipeMaterialObject. SetRecipe then pairs each RecipeMaterial with the held
 * count at the same index and hands the pairs to the rows in order. Each row looks its item up in
 * the item master data. When the held count is below the need, the row marks itself lacking and
 * uses the not-enough text color; when there is no usable material, it hides itself.
 * RecipeObject.isLacking reports whether any row is short.
 */
using UnityEngine;

/// <summary>
///  レシピに使用する情報.
/// </summary>
public class RecipeMaterial
{
    /// <summary>
    /// Pairs an item master ID with the count the recipe needs; both are fixed at construction.
    /// </summary>
    public RecipeMaterial( int _master_id, int _need_amount )
    {
        masterID = _master_id;
        needAmount = _need_amount;
    }

    public int      masterID { get; private set; }
    public int      needAmount { get; private set; }
}

/// <summary>
///  レシピの一個の素材操作 + 欠品リストに追加するための機能.
/// </summary>
public class RecipeMaterialObject
{
    private const string    PATH_ICON                   = "Icon";
    private const string    PATH_TEXT_NAME              = "text_name";
    /// <summary>
    /// Paths are relative to the row object, and the amount texts sit under an Amount child.
    /// </summary>
    private const string    PATH_TEXT_NEED_AMOUNT       = "Amount/text_need_amount";
    private const string    PATH_TEXT_HAS_AMOUNT        = "Amount/text_has_amount";
    private const string    PATH_TEXT_HAS_OPEN          = "Amount/text_has_parenthesis_open";

    /// <summary>
    /// Held counts above this are shown as 99 followed by the localized plus symbol.
    /// </summary>
    private const int       MAX_AMOUNT                  = 99;
    private GameObject      gobj_recipe                 = null;
    private ItemIcon        item_icon                   = null;
    private UnityEngine.UI.Text      text_name                   = null;
    private UnityEngine.UI.Text      text_need_amount            = null;
    private UnityEngine.UI.Text      text_has_amount             = null;
    private UnityEngine.UI.Text      text_has_parenthesis_open   = null;

    /// <summary>
    /// Texts use the first color normally and the second when the row is short of material.
    /// </summary>
    private readonly Color  color_default           = new Color32( 255, 245, 210, 255 );
    private readonly Color  color_not_enough        = new Color32( 200, 200, 200, 255 );


    //--------------------------------------------------------------------
    /// <summary>
    ///  コンストラクタ.
    /// </summary>
    /// <param name="_gobj_recipe">対象の素材オブジェクト.</param>
    //--------------------------------------------------------------------
    public RecipeMaterialObject( GameObject _gobj_recipe )
    {
        gobj_recipe = _gobj_recipe;

        // Each of these children must exist under the row object, because each lookup result is
        // used at once.
        GameObject      gobj_text_name = find_child_object( PATH_TEXT_NAME );
        text_name = gobj_text_name.GetComponent<UnityEngine.UI.Text>();

        GameObject      gobj_text_need_amount = find_child_object( PATH_TEXT_NEED_AMOUNT );
        text_need_amount = gobj_text_need_amount.GetComponent<UnityEngine.UI.Text>();

        GameObject      gobj_text_has_amount = find_child_object( PATH_TEXT_HAS_AMOUNT );
        text_has_amount = gobj_text_has_amount.GetComponent<UnityEngine.UI.Text>();

        GameObject      gobj_text_has_parenthesis_open = find_child_object( PATH_TEXT_HAS_OPEN );
        text_has_parenthesis_open = gobj_text_has_parenthesis_open.GetComponent<UnityEngine.UI.Text>();


        GameObject      item_icon_object = find_child_object( PATH_ICON );
        item_icon = new ItemIcon( item_icon_object );

        // A fresh row is not lacking until SetRecipeMaterial says otherwise.
        isLacking = false;
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  一個でも素材が足りていない.
    /// </summary>
    //--------------------------------------------------------------------
    public bool isLacking { get; private set; }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定した名前の子オブジェクトを探す.
    /// </summary>
    /// <param name="_path"></param>
    /// <returns>対象のオブジェクト</returns>
    //--------------------------------------------------------------------
    private GameObject find_child_object( string _path )
    {
        Transform   find_object = gobj_recipe.transform.Find( _path );
        if ( null == find_object ){
            return null;
        }

        return find_object.gameObject;
    }


    //--------------------------------------------------------------------
    /// <summary>
    /// 要素を設定.
    /// </summary>
    /// <param name="_material">素材情報</param>
    /// <param name="_has_amount">保有数</param>
    //--------------------------------------------------------------------
    public void SetRecipeMaterial( RecipeMaterial _material, int _has_amount )
    {
        // A null material, or an ID with no master entry, hides the row and clears isLacking, so
        // hidden rows never count as short.
        if ( null == _material )
        {
            set_none_data();
            return;
        }

        ItemMasterData    item_master_data = Singleton<ItemMasterDataManager>.Instance.Find( _material.masterID );
        if ( null == item_master_data )
        {
            set_none_data();
            return;
        }

        Color  text_color = color_default;


        //  必要数未満は不足表示.
        if ( _material.needAmount > _has_amount )
        {
            isLacking = true;
            text_color = color_not_enough;
        }
        else
        {
            isLacking = false;
        }

        string has_amount_text = _has_amount.ToString();

        //  在庫が一定以上ならば 99+に文字を訂正.
        if ( _has_amount > MAX_AMOUNT )
        {
            // For example, 150 held is shown as 99 followed by the plus symbol, while 99 itself is
            // shown as is.
            has_amount_text = string.Format( "{0}{1}", MAX_AMOUNT, Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Plus ) );
        }
        
        item_icon.SetIcon( Singleton<ItemIconMasterDataManager>.Instance.CreateAndGetItemIconParam( item_master_data ) );
        text_name.text = Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.ItemData, item_master_data.NameID );
        text_name.color = text_color;

        // The Parenthesis symbol text is used as a format string around the held count, and the
        // formatted text without its first character goes to the amount text. The symbol's first
        // character alone goes to a separate text object on the next line, and Substring(0, 1)
        // there needs that symbol text to be at least one character long.
        text_has_amount.text = string.Format( Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Parenthesis ), has_amount_text ).Substring( 1 );
        text_has_amount.color = text_color;
        text_has_parenthesis_open.text = Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Parenthesis ).Substring( 0, 1 );
        text_has_parenthesis_open.color = text_color;
        text_need_amount.text = _material.needAmount.ToString();
        text_need_amount.color = text_color;

        // The row is shown only after every field is filled, so a previously hidden row reappears
        // here.
        gobj_recipe.SetActive( true );
    }


    //--------------------------------------------------------------------
    /// <summary>
    ///  要素なし.
    /// </summary>
    //--------------------------------------------------------------------
    private void set_none_data()
    {
        isLacking = false;
        gobj_recipe.SetActive( false );
    }
}

/// <summary>
///  レシピ機能.
/// </summary>
public class RecipeObject
{
    /// <summary>
    /// Rows are found by this prefix followed by their index, from 0 to MAX_RECIPE_MATERIAL - 1.
    /// </summary>
    private const string        NAME_RECIPE_ITEM    = "RecipeItem_";
    private const int           MAX_RECIPE_MATERIAL = 5;
    private GameObject          gobj_recipe         = null;

    private RecipeMaterialObject[]   array_recipe_material_object = null;


    //--------------------------------------------------------------------
    /// <summary>
    /// レシピオブジェクトの生成.
    /// </summary>
    /// <param name="_gobj_recipe">対象のレシピオブジェクト.</param>
    //--------------------------------------------------------------------
    public RecipeObject( GameObject _gobj_recipe )
    {
        gobj_recipe                 = _gobj_recipe;
        array_recipe_material_object      = new RecipeMaterialObject[ MAX_RECIPE_MATERIAL ];
        // All five rows are created once here and reused by every SetRecipe call.
        for ( int material_index = 0; material_index < array_recipe_material_object.Length; material_index++ )
        {
            GameObject      gobj_recipe_material = find_child_object( NAME_RECIPE_ITEM + material_index );
            array_recipe_material_object[ material_index ] = new RecipeMaterialObject( gobj_recipe_material );
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  一個でも素材が足りていない.
    /// </summary>
    //--------------------------------------------------------------------
    public bool isLacking
    {
        get
        {
            // Rows hidden by a null material report false, so only shown rows can make this true.
            foreach ( var material in array_recipe_material_object )
            {
                if ( material.isLacking )
                {
                    return true;
                }
            }
            return false;
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 指定した名前の子オブジェクトを探す.
    /// </summary>
    /// <param name="_path"></param>
    /// <returns></returns>
    //--------------------------------------------------------------------
    private GameObject find_child_object( string _path )
    {
        Transform   find_object = gobj_recipe.transform.Find( _path );
        if ( null == find_object ){
            return null;
        }
        return find_object.gameObject;
    }


    //--------------------------------------------------------------------
    /// <summary>
    /// レシピを設定.
    /// </summary>
    /// <param name="_array_recipe_material">素材情報</param>
    /// <param name="_has_amount">保持数</param>
    //--------------------------------------------------------------------
    public void SetRecipe( RecipeMaterial[] _array_recipe_material, int[] _has_amount )
    {
        // Null input hides every row rather than keeping the previous recipe.
        if ( _array_recipe_material == null || _has_amount == null )
        {
            hide_recipe_material_objects();
            return;
        }

        // Materials and held counts are matched by index, so unequal lengths hide every row
        // instead.
        if ( _array_recipe_material.Length != _has_amount.Length )
        {
            hide_recipe_material_objects();
            return;
        }

        // Loops over the five slots, not over the input: slots beyond the input are hidden, and
        // input entries past the fifth are not shown. For example, three materials fill rows 0 to
        // 2 and hide rows 3 and 4.
        for ( int material_index = 0; material_index < array_recipe_material_object.Length; material_index++ )
        {
            RecipeMaterialObject    recipe_material_object = array_recipe_material_object[ material_index ];
            if ( _array_recipe_material.Length <= material_index )
            {
                recipe_material_object.SetRecipeMaterial( null, 0 );
            }
            else
            {
                // A null entry inside the array hides only its own row.
                recipe_material_object.SetRecipeMaterial( _array_recipe_material[ material_index ], _has_amount[ material_index ] );
            }
        }
    }


    //--------------------------------------------------------------------
    /// <summary>
    ///  描画要素を隠す.
    /// </summary>
    //--------------------------------------------------------------------
    private void hide_recipe_material_objects()
    {
        foreach ( var material in array_recipe_material_object )
        {
            material.SetRecipeMaterial( null, 0 );
        }
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 表示を切り替える
    /// </summary>
    /// <param name="_visible">表示させたいならTrue.</param>
    //--------------------------------------------------------------------
    public void SetVisible( bool _visible )
    {
        // Toggles the whole recipe root; the row contents and isLacking stay unchanged.
        gobj_recipe.SetActive( _visible );
    }
}
