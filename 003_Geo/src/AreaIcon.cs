/// <summary>
/// エリア情報アイコン
/// </summary>

public class AreaIcon {
    /// <summary>
    /// Not read in this class; the prefab comes from the minimap's resource lookup.
    /// </summary>
    private const string str_path_prefab = "Prefabs/MinimapArea";
    private const string str_path_text = "text";

    private UnityEngine.GameObject gobj_root;                   // ルートゲームオブジェクト
    private UnityEngine.UI.Text text;                           // エリア表示テキスト

    private UnityEngine.RectTransform text_rect;                // テキスト用のRectTransform

    private string area_name;                                   // エリアの名前
    private MinimapAreaIconPosId minimap_pos_id;                // 現在座標に対するアイコンの位置ID


    // コンストラクタ
    public AreaIcon( UnityEngine.GameObject _gobj_root, UnityEngine.Vector2 _map_pos, string _str_name, MinimapAreaIconPosId _minimap_pos_id, float _scale ) {

        // ルートゲームオブジェクト生成
        gobj_root = new UnityEngine.GameObject( "Area" );

        // 親設定
        gobj_root.transform.SetParent( _gobj_root.transform, false );

        // ローカル座標設定
        UnityEngine.RectTransform rt = gobj_root.GetComponentWithAdd<UnityEngine.RectTransform>();
        // The position is in the parent's anchored space, so the caller passes minimap coordinates
        // rather than world coordinates.
        rt.anchoredPosition = _map_pos;

        // ローカルスケール設定
        rt.localScale = new UnityEngine.Vector3( _scale, _scale, 1.0f );

        // エリア名設定
        area_name = _str_name;

        // 座標IDを設定
        minimap_pos_id = _minimap_pos_id;

        // プレハブ生成してゲームオブジェクト生成
        create_game_object( SingletonMonoBehaviour<UIBtlMinimap>.Instance.FindPrefab( MinimapResourceType.AreaIcon ) );
    }

    // ゲーム用オブジェクト生成
    private void create_game_object( UnityEngine.GameObject _prefab ) {

        // Every path through the constructor has set gobj_root before this call, so this check
        // never returns early from there.
        if( null == gobj_root ) {
            return;
        }

        // インスタンス生成
        UnityEngine.GameObject instance = UnityEngine.GameObject.Instantiate( _prefab ) as UnityEngine.GameObject;

        // 親設定
        instance.transform.SetParent( gobj_root.transform, false );

        // テキスト取得
        UnityEngine.GameObject gobj_text = instance.transform.FindChild( str_path_text ).gameObject;
        if( null == gobj_text ) {
            GameDebug.LogError( "テキスト取得失敗 " + str_path_text );
        }

        // FindChild is dereferenced before the null check above, so a prefab without a "text"
        // child throws instead of logging.
        text = gobj_text.GetComponent<UnityEngine.UI.Text>();
        text_rect = gobj_text.GetComponent<UnityEngine.RectTransform>();

        // An empty name hides the label and does not register it with the big map, so Show on the
        // big map never turns it back on.
        if( string.IsNullOrEmpty( area_name ) ) {
            text.text = string.Empty;
            gobj_text.SetActive( false );
        } else {
            // The symbol text is a format string; area_name goes into its first placeholder.
            text.text = string.Format( Singleton<TextDataManager>.Instance.GetSymbolText( WordsAndText.SymbolTextID.CornerBrakets ),area_name );

            // テキストの位置設定
            set_text_anchor( minimap_pos_id );

            // The label is registered so the big map can hide it while its open and close
            // animation runs.
            SingletonMonoBehaviour<UIBtlMinimap>.Instance.AddBigmapTextObject( gobj_text );
        }


    }
  

    /// <summary>
    /// The anchor sits on the icon edge named by the id and the pivot on the opposite text edge, so
    /// the label grows away from the icon. For example, BOTTOM anchors at (0.5, 0) with the pivot
    /// at (0.5, 1), so the text hangs below.
    /// </summary>
    private void set_text_anchor( MinimapAreaIconPosId _minimap_pos_id ) {

        // Any other id leaves the prefab's own anchors as they are.
        switch( _minimap_pos_id ) {

            case MinimapAreaIconPosId.BOTTOM:
                text_rect.anchorMin = text_rect.anchorMax = new UnityEngine.Vector2( 0.5f, 0.0f );
                text_rect.pivot = new UnityEngine.Vector2( 0.5f, 1.0f );
                text_rect.anchoredPosition = UnityEngine.Vector2.zero;
                text.alignment = UnityEngine.TextAnchor.UpperCenter;
                break;

            case MinimapAreaIconPosId.TOP:
                text_rect.anchorMin = text_rect.anchorMax = new UnityEngine.Vector2( 0.5f, 1.0f );
                text_rect.pivot = new UnityEngine.Vector2( 0.5f, 0.0f );
                text_rect.anchoredPosition = UnityEngine.Vector2.zero;
                text.alignment = UnityEngine.TextAnchor.LowerCenter;
                break;

            case MinimapAreaIconPosId.LEFT:
                text_rect.anchorMin = text_rect.anchorMax = new UnityEngine.Vector2( 0.0f, 0.5f );
                text_rect.pivot = new UnityEngine.Vector2( 1.0f, 0.5f );
                text_rect.anchoredPosition = UnityEngine.Vector2.zero;
                text.alignment = UnityEngine.TextAnchor.MiddleRight;
                break;

            case MinimapAreaIconPosId.RIGHT:
                text_rect.anchorMin = text_rect.anchorMax = new UnityEngine.Vector2( 1.0f, 0.5f );
                text_rect.pivot = new UnityEngine.Vector2( 0.0f, 0.5f );
                text_rect.anchoredPosition = UnityEngine.Vector2.zero;
                text.alignment = UnityEngine.TextAnchor.MiddleLeft;
                break;
        }
    }

    // 破棄
    public void Destroy() {
        UnityEngine.GameObject.Destroy( gobj_root );
    }
}
