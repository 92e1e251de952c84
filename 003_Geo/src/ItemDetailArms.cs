/*
 * Feeds one inventory weapon's data into the detail-screen widgets. SetParametar stores the item
 * and an optional comparison item and caches the weapon category. Each later Set* method then
 * pushes its share of that data into the widget it is given. Each Set* method returns without
 * touching its widget while no item is stored, so SetParametar must be called first. Only
 * SetArmsStatus uses the comparison item, and only SetHeader reads the cached category, turning it
 * into a localized kind label that ends in a colon.
 */
using UnityEngine;

//--------------------------------------------------------------------
//    武器の詳細描画.
//--------------------------------------------------------------------
public class ItemDetailArms
{
    /// <summary>取得アイテムパラメータ</summary>
    private InventoryItemParameter                  parameter           = null;
    /// <summary>比較対象取得アイテムパラメータ</summary>
    private InventoryItemParameter                  compare_parameter   = null;
    /// <summary>武器カテゴリ</summary>
    private Geo.Common.GameParameter.ArmsCategory   arms_category;

    //--------------------------------------------------------------------
    /// <summary>
    ///  コンストラクタ.
    /// </summary>
    //--------------------------------------------------------------------
    public ItemDetailArms()
    {
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  パラメータの設定.
    /// </summary>
    /// <param name="_parameter">対象パラメータ</param>
    /// <param name="_compare_parameter">比較パラメータ</param>
    //--------------------------------------------------------------------
    public void SetParametar( InventoryItemParameter _parameter, InventoryItemParameter _compare_parameter )
    {
        // _parameter must not be null, because its master data is read right away.
        // _compare_parameter may be null; it is stored as given and passed on to the status
        // widget.
        parameter = _parameter;
        compare_parameter = _compare_parameter;
        // Cached here and read only by SetHeader to pick the kind label.
        arms_category = _parameter.masterData.ArmsCategory;
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  キャプションの設定.
    /// </summary>
    /// <param name="_caption">陳列アイテムキャプション</param>
    //--------------------------------------------------------------------
    public void SetCaption( DetailCaption _caption )
    {
        // parameter starts as null, so this guard, repeated in each Set* method, makes calls made
        // before SetParametar do nothing.
        if ( parameter == null )
        {
            return;
        }

        _caption.SetCaption( parameter.Name, parameter.iconParam, parameter );
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  ヘッダーの設定.
    /// </summary>
    /// <param name="_header">陳列ヘッダー</param>
    //--------------------------------------------------------------------
    public void SetHeader( DetailHeader _header )
    {
        if ( parameter == null )
        {
            return;
        }

        //  武器カテゴリから「武器」の文字列生成.
        string kind_txet = "";
        {
            // Only blade, gun and shield categories produce a header; any other category
            // returns before either header row is written.
            switch( arms_category )
            {
            // Each case builds the same shape of text: the localized menu name of the category
            // followed by the localized colon symbol, for example the Blades menu text plus the
            // colon.
            case Geo.Common.GameParameter.ArmsCategory.Blades:
            {
                WordsAndText.MenuTextID    kind_id = WordsAndText.MenuTextID.Blades;
                string                                  colon   = Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Colon );
                kind_txet = string.Format( "{0}{1}", Singleton<TextDataManager>.Instance.GetMenuTextData( kind_id ), colon );
            }
            break;

            case Geo.Common.GameParameter.ArmsCategory.Guns:
            {
                WordsAndText.MenuTextID    kind_id = WordsAndText.MenuTextID.Guns;
                string                                  colon   = Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Colon );
                kind_txet = string.Format( "{0}{1}", Singleton<TextDataManager>.Instance.GetMenuTextData( kind_id ), colon );
            }
            break;

            case Geo.Common.GameParameter.ArmsCategory.Shields:
            {
                WordsAndText.MenuTextID    kind_id = WordsAndText.MenuTextID.Shields;
                string                                  colon   = Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.Colon );
                kind_txet = string.Format( "{0}{1}", Singleton<TextDataManager>.Instance.GetMenuTextData( kind_id ), colon );
            }
            break;

            default:
            {
                return;
            }
            }
        }

        //  武器の分類情報.
        string      weapon_category = Singleton<TextDataManager>.Instance.GetArmsFormCategoryText( parameter.masterData.ArmsFormCategory );

        // The top-left row shows the kind label with the form-category text in white, and the
        // bottom-left row shows the item rank. Both are written only after the category switch has
        // produced a label.
        _header.SetHeader( DetailHeader.Anchor.TopLeft, kind_txet, weapon_category, Color.white );
        _header.SetHeader( DetailHeader.Anchor.BottomLeft, DetailHeader.CreateItemRankParameter( parameter.itemRank ) );
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  武器ステータスの設定.
    /// </summary>
    /// <param name="_arms_status">陳列武器ステータス</param>
    //--------------------------------------------------------------------
    public void SetArmsStatus( DetailArmsStatus _arms_status )
    {
        if ( parameter == null )
        {
            return;
        }

        // The comparison item goes only to this widget. It is whatever SetParametar received,
        // possibly null.
        _arms_status.SetArmsStatus( parameter, compare_parameter );
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  武器スキルの設定.
    /// </summary>
    /// <param name="_arms_skill">陳列武器スキル</param>
    //--------------------------------------------------------------------
    public void SetArmsSkill( DetailArmsSkill _arms_skill )
    {
        if ( parameter == null )
        {
            return;
        }

        // Only the stored item is passed here; the comparison item plays no part in the skill
        // view.
        _arms_skill.SetArmsSkill( parameter );
    }

    //--------------------------------------------------------------------
    /// <summary>
    ///  詳細情報の設定.
    /// </summary>
    /// <param name="_infomation">陳列詳細情報</param>
    //--------------------------------------------------------------------
    public void SetInfomation( DetailInformation _infomation )
    {
        if ( parameter == null )
        {
            return;
        }

        // The item's information text is placed using the ArmsStatus position type of the
        // information widget.
        _infomation.SetText( parameter.Infomation, DetailInformation.PosType.ArmsStatus );
    }
}
