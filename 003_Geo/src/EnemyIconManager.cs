/// <summary>
/// 敵情報アイコンを管理するクラス
/// </summary>

public class EnemyIconManager {
    private const string str_path_enemy = "/Enemy";     // ミニマップにパスを繋げるやつ
    private UnityEngine.GameObject gobj_root;           // このアイコンの親となるゲームオブジェクト

    /// <summary>
    /// Deletions are queued and applied at the start of the next Update, so icons can ask to be
    /// removed without changing the list they are being updated from.
    /// </summary>
    private bool req_delete;                            // 削除するか判定
    private float icon_scale;                           // アイコンのスケール

    // 敵情報アイコン一覧
    private System.Collections.Generic.List<EnemyIcon> list_enemy_icon = new System.Collections.Generic.List<EnemyIcon>();

    // 削除対象となる敵情報アイコン一覧
    private System.Collections.Generic.List<EnemyIcon> list_delete_enemy_icon = new System.Collections.Generic.List<EnemyIcon>();


    // コンストラクタ
    public EnemyIconManager( string _str_path ) {

        // パスからゲームオブジェクトを探して親となるゲームオブジェクト設定
        gobj_root = UIManager.FindChildObject( _str_path + str_path_enemy );

        // Only logged; icons created later with a null parent would fail on the parent access.
        if( null == gobj_root ) {
            GameDebug.LogError( "EnemyIconManagerの生成に失敗 " + _str_path );
        }

        // アイコンスケール調整
        icon_scale = 1.0f;

        // 敵情報アイコンを全てクリア
        list_enemy_icon.Clear();
    }

    // 削除
    public void DestroyAll() {

        // The pending deletion queue is not cleared here, so queued icons are still destroyed and
        // removed on the next Update.
        foreach( EnemyIcon icon in list_enemy_icon ) {

            if( null == icon ) {
                continue;
            }

            icon.Destroy();
        }

        list_enemy_icon.Clear();
    }

    // 敵一覧アイコンの表示状態設定
    public void SetShowActive( bool _is_active ) {

        if( null == gobj_root ) {
            return;
        }

        // SetActive is called only when the state actually changes.
        if( _is_active != gobj_root.activeSelf ) {
            gobj_root.SetActive( _is_active );
        }
    }

    // 更新
    public void Update() {

        // 必要なら削除
        if( req_delete ) {
            // Deletion runs before the updates, so an icon removed last frame is not updated
            // again.
            for( int i = 0; i < list_delete_enemy_icon.Count; i++ ) {
                delete_enemy_icon( list_delete_enemy_icon[i] );
            }

            list_delete_enemy_icon.Clear();
            req_delete = false;
        }

        // 更新
        for( int i = 0; i < list_enemy_icon.Count; i++ ) {
            // Indexing by position allows icons appended during this loop to be updated in the
            // same pass.
            list_enemy_icon[i].Update();
        }
    }

    // エネミーアイコン生成
    public void CreateEnemyIcon( EnemyController _enemy_controller ) {
        // アイコン生成
        EnemyIcon enemy_icon = new EnemyIcon( gobj_root, _enemy_controller, icon_scale );

        // アイコンリストに登録
        list_enemy_icon.Add( enemy_icon );
    }

    // エネミーアイコン削除予約
    public void ReqDeleteEnemyIcon( EnemyIcon _enemy_icon ) {
        // A duplicate request calls Destroy twice and then Remove on an icon that is already gone,
        // which does nothing.
        list_delete_enemy_icon.Add( _enemy_icon );
        req_delete = true;
    }

    // エネミーアイコン削除
    private void delete_enemy_icon( EnemyIcon _enemy_icon ) {
        _enemy_icon.Destroy();
        list_enemy_icon.Remove( _enemy_icon );
    }

    // スケール設定
    public void SetScale( float _scale ) {
        // Only icons created after this call use the new scale.
        icon_scale = _scale;
    }
}
