/// <summary>
/// エリアアイコンを管理するクラス
/// </summary>

public class AreaIconManager {
    /// <summary>
    /// Appended to the minimap path passed in, so the parent is the "Area" child of that object.
    /// </summary>
    private const string str_path_area = "/Area";       // ミニマップにパスを繋げるやつ

    private UnityEngine.GameObject gobj_root;           // このアイコンの親となるゲームオブジェクト
    private float icon_scale;                           // アイコンのスケール

    // エリアアイコン一覧
    private System.Collections.Generic.List<AreaIcon> list_area_icon = new System.Collections.Generic.List<AreaIcon>();


    // コンストラクタ
    public AreaIconManager( string _str_path ) {

        // パスからゲームオブジェクトを探して親となるゲームオブジェクト設定
        gobj_root = UIManager.FindChildObject( _str_path + str_path_area );

        // Only logged; icons created later with a null parent fail on the parent access.
        if( null == gobj_root ) {
            GameDebug.LogError( "AreaIconManagerの生成に失敗 " + _str_path );
        }

        // エリアアイコンを全てクリア
        list_area_icon.Clear();

        // スケールを設定
        icon_scale = 1.0f;
    }

    // 削除
    public void DestroyAll() {

        // Null entries are skipped, and the list is emptied afterwards so the destroyed icons are
        // not referenced again.
        foreach( AreaIcon icon in list_area_icon ) {

            if( null == icon ) {
                continue;
            }

            icon.Destroy();
        }

        list_area_icon.Clear();
    }

    // ミニマップ上のオブジェクト生成
    public void CreateMinimapObject( UnityEngine.Vector2 _pos, string _str_name, MinimapAreaIconPosId _minimap_pos_id  ) {

        // アイコン生成
        AreaIcon area_icon = new AreaIcon( gobj_root, _pos, _str_name, _minimap_pos_id, icon_scale );

        // アイコンリストに登録
        list_area_icon.Add( area_icon );
    }

    // スケール設定
    public void SetScale( float _scale ) {
        // Only icons created after this call use the new scale; existing icons keep theirs.
        icon_scale = _scale;
    }
}
