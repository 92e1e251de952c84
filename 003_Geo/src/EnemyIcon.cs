/// <summary>
/// 敵情報アイコン
/// </summary>

public class EnemyIcon {
    /// <summary>
    /// Path is not read in this class; the prefab comes from the minimap's resource lookup.
    /// </summary>
    private const string str_path_prefab = "Prefabs/MinimapEnemy";
    private const string str_icon = "icon";
    private const string str_cover = "icon_cover";
    private const string str_ring = "ring";

    private enum State {
        RING,
        FLASH,
        NONE

    }

    private const float start_alpha = 1.0f;
    private const float goal_alpha = 0.0f;
    private const float animation_time = 1.0f;
    /// <summary>
    /// Not read; the ring timeout is written inline as 5 seconds in update_ring.
    /// </summary>
    private const float end_time = 5.0f;

    // サイズごとのスケール
    private const float SIZE_SMALL = 0.5f;
    private const float SIZE_DEFAULT = 1.0f;

    private UnityEngine.GameObject gobj_root;       // このアイコンの親となるゲームオブジェクト
    private UnityEngine.RectTransform rt_mini;      // ミニマップ内の自限定のローカル座標計算用

    private UnityEngine.UI.Image image_icon;        // 敵アイコン用のイメージ
    private UnityEngine.UI.Image image_cover;       // カバー用のイメージ
    private UnityEngine.UI.Image image_ring;        // 波紋用のイメージ

    // アイコンの開始スケール
    private readonly UnityEngine.Vector2 start_scale = new UnityEngine.Vector2( 0.0f, 0.0f );

    // アイコンの終了スケール
    private readonly UnityEngine.Vector2 goal_scale = new UnityEngine.Vector2( 3.0f, 3.0f );


    private EnemyController enemy_controller;        // 敵のオブジェクト
    private UIAnimationController anim_ctrl;         // アニメーションコントローラー
    private ParamUIAnimation anim_param = new ParamUIAnimation();       // アニメーションパラメータ

    private float start_time;       // 開始の時間
    private float next_time;        // 次に進む時間

    private float sin_angle;        // 点滅用の角度

    private State state;            // 現在のステート

    /// <summary>
    /// The index matches the numeric value of MinimapEnemyStateType, so any state up to END must
    /// have a colour at the same position here.
    /// </summary>
    private readonly UnityEngine.Color[] a_colors = new UnityEngine.Color[] {
        new UnityEngine.Color( 0.23529412f ,  0.78431374f, 0.078431375f ),  // 緑
        new UnityEngine.Color( 0.7647059f  ,  0.74509805f, 0.11764706f ),   // 黄
        new UnityEngine.Color( 1.0f        ,  0.4509804f, 0.039215688f ),   // 橙
        new UnityEngine.Color( 1.0f        ,  0.011764706f, 0.011764706f ), // 赤
        new UnityEngine.Color( 0.5294118f  ,  0.5294118f, 0.5294118f )     //　灰
    };

    private Geo.Common.GameParameter.MinimapEnemyStateType enemy_state_type;

    private bool is_load_end;
    

    // コンストラクタ
    public EnemyIcon( UnityEngine.GameObject _gobj_root, EnemyController _enemy_controller, float _local_scale ) {

        // ルートゲームオブジェクト生成
        gobj_root = new UnityEngine.GameObject( "Enemy:" + _enemy_controller.masterId.GetEnemyIDServer() );

        // 親設定
        gobj_root.transform.SetParent( _gobj_root.transform, false );

        // アイコンを取得してローカルスケール設定
        rt_mini = gobj_root.GetComponentWithAdd<UnityEngine.RectTransform>();

        is_load_end = false;

        // Only SMALL enemies are shrunk, to half scale; any unlisted size keeps the scale passed
        // in.
        switch( _enemy_controller.Size ) {
            case Geo.Common.Enemy.EnemySize.SMALL:
                _local_scale *= EnemyIcon.SIZE_SMALL;
                break;
            case Geo.Common.Enemy.EnemySize.MIDDLE:
                _local_scale *= EnemyIcon.SIZE_DEFAULT;
                break;
            case Geo.Common.Enemy.EnemySize.BIG:
                _local_scale *= EnemyIcon.SIZE_DEFAULT;
                break;
            case Geo.Common.Enemy.EnemySize.BOSS:
                _local_scale *= EnemyIcon.SIZE_DEFAULT;
                break;
        }


        rt_mini.localScale = new UnityEngine.Vector3( _local_scale, _local_scale, 1.0f );

        state = State.NONE;

        enemy_controller = _enemy_controller;

        // END is an out-of-range value, so the first update_enemy_state always sees a change and
        // applies a colour.
        enemy_state_type = Geo.Common.GameParameter.MinimapEnemyStateType.END;

        sin_angle = 0.0f;

        // プレハブ生成してゲームオブジェクト生成
        create_game_object( SingletonMonoBehaviour<UIBtlMinimap>.Instance.FindPrefab( MinimapResourceType.EnemyIcon ) );
    }

    // ゲーム用オブジェクト生成
    private void create_game_object( UnityEngine.GameObject _gobj_prefab ) {
        if( null == _gobj_prefab ) {
            GameDebug.LogError( "プレハブが指定されていません" );
            return;
        }
        if( null == gobj_root ) {
            return;
        }

        // インスタンス生成
        UnityEngine.GameObject instance = UnityEngine.GameObject.Instantiate( _gobj_prefab ) as UnityEngine.GameObject;

        // 親設定
        instance.transform.SetParent( gobj_root.transform, false );

        // アイコン取得
        UnityEngine.GameObject gobj_icon = instance.transform.FindChild( str_icon ).gameObject;
        // FindChild is dereferenced before these null checks, so a missing child throws instead of
        // logging.
        if( null == gobj_icon ) {
            GameDebug.LogError( "アイコン取得失敗 " + str_icon );
        }
        image_icon = gobj_icon.GetComponent<UnityEngine.UI.Image>();

        // カバー取得
        UnityEngine.GameObject gobj_cover = instance.transform.FindChild( str_cover ).gameObject;
        if( null == gobj_cover ) {
            GameDebug.LogError( "カバー取得失敗 " + str_cover );
        }
        image_cover = gobj_cover.GetComponent<UnityEngine.UI.Image>();
        gobj_cover.SetActive( false );

        // 波紋取得
        UnityEngine.GameObject gobj_ring = instance.transform.FindChild( str_ring ).gameObject;
        if( null == gobj_ring ) {
            GameDebug.LogError( "波紋取得失敗 " + str_ring );
        }
        image_ring = gobj_ring.GetComponent<UnityEngine.UI.Image>();
        gobj_ring.SetActive( false );

        // アニメーションコントローラー
        anim_ctrl = gobj_ring.GetComponentWithAdd<UIAnimationController>();
        // アニメーションパラメータ
        anim_param.SetScaleAnimation( start_scale, goal_scale, InterpolationType.EASE_OUT );
        anim_param.SetAnimationTime( animation_time );

        // 状態を更新
        update_enemy_state();

        // Update does nothing until the prefab is set up, so a missing prefab leaves the icon
        // inert.
        is_load_end = true;
    }

    // 破棄
    public void Destroy() {
        UnityEngine.GameObject.Destroy( gobj_root );
    }

    public void Update() {

        if( !is_load_end ) {
            return;
        }

        // 現在の状態によって処理を切り替え
        switch( state ) {
            case State.NONE:
                update_check_flash();
                break;

            case State.RING:
                update_ring();
                break;

            case State.FLASH:
                update_flash();
                break;

            default:
                break;
        }

        // 座標更新
        update_position();

        // エネミーの状態更新
        update_enemy_state();

        // 波紋用のアニメーションになるのか確認
        update_check_req_ring();

        // 死んでいるか判定
        check_enemy_exit();
    }

    // 座標の更新
    private void update_position() {
        if( null == enemy_controller ) {
            return;
        }

        UnityEngine.Vector3 world_pos = enemy_controller.transform.position;

        rt_mini.anchoredPosition = SingletonMonoBehaviour<UIBtlMinimap>.Instance.GetMinimapPos( ref world_pos );
    }

    // 波紋
    private void update_ring() {

        // アニメーションが完了したら次のアニメーションに移行する
        if( anim_ctrl.is_end ) {
            // The 1 s ripple restarts whenever it ends, so it repeats until the 5 s limit is
            // reached.
            anim_ctrl.RunAnimation( anim_param );
        }

        // 5秒経過でダウン
        if( start_time + 5f < UnityEngine.Time.time ) {
            // The request flag on the enemy is cleared, so the ripple does not start again at once
            // on the next frame.
            enemy_controller.reqRingAnime = false;
            image_ring.gameObject.SetActive( false );
            state = State.NONE;
        }
    }

    // 波紋判定
    private void update_check_req_ring() {

        // 波紋が出現する必要がないなら以下全て無視
        if( State.RING == state || !enemy_controller.reqRingAnime ) {
            return;
        }

        state = State.RING;
        start_time = UnityEngine.Time.time;

        // 波紋アニメーションセット
        // image_ringの今の色を使用
        UnityEngine.Color ring_color = image_ring.color;
        UnityEngine.Color start_color = ring_color;
        UnityEngine.Color end_color = ring_color;
        start_color.a = start_alpha;
        end_color.a = goal_alpha;
        anim_param.SetColorAnimation( start_color, end_color, InterpolationType.EASE_OUT );

        // 波紋アニメーションスタート
        anim_ctrl.RunAnimation( anim_param );
        image_ring.gameObject.SetActive( true );

        //  カーソルにマップを拡大させる
        SingletonMonoBehaviour<UIBtlMinimap>.Instance.ZoomEnemy( rt_mini.anchoredPosition );
    }

    // 状態の更新
    private void update_enemy_state() {

        // 押すか可能フラグオブジェクトのアクティブ状態を更新
        if( !enemy_controller.isFinishVisibleInisialize ) {
            if( gobj_root.activeSelf ) {
                gobj_root.SetActive( false );
            }
        } else {
            if( !gobj_root.activeSelf ) {
                gobj_root.SetActive( true );
            }
        }

        // 現在の状態と見分ける
        if( enemy_state_type == enemy_controller.minimapEnemyStateType ) {
            return;
        }

        // ステート更新
        enemy_state_type = enemy_controller.minimapEnemyStateType;

        // インデックス強引修正
        // IDと色順は同じはず
        int index = ( int ) enemy_state_type;

        // Out-of-range values are still stored in enemy_state_type, so the same value is not
        // rechecked on each frame.
        if( index < 0 || index >= ( int ) Geo.Common.GameParameter.MinimapEnemyStateType.END ) {
            return;
        }

        // 状態の色を反映させる
        image_icon.color = a_colors[index];
        image_cover.color = a_colors[index];
        image_ring.color = a_colors[index];
    }

    // HPが一定以下の場合点滅する
    private void update_flash() {

        // エネミーがHPを０以下か、HPが半分以上なら取り消し
        if( enemy_controller.hpRate <= 0f || enemy_controller.hpRate > 0.5f ) {
            image_cover.gameObject.SetActive( false );
            state = State.NONE;
            return;
        }

        // 次のフレームに到達していないなら無視
        if( next_time > UnityEngine.Time.time ) {
            return;
        }

        // The pulse speed goes from 200 deg/s at hpRate 0.5 to 400 deg/s near 0. For example, 0.25
        // gives 200 + 200 × 0.5 = 300.
        sin_angle += ( 200f + 200f * ( 1 - enemy_controller.hpRate * 2 ) ) * UnityEngine.Time.deltaTime;

        // 180度になったら点灯不可
        if( sin_angle > 180f ) {
            sin_angle = 0f;

            // 次のフレームの時を更新
            next_time = UnityEngine.Time.time + EnemyIcon.animation_time * ( enemy_controller.hpRate * 2.0f );
        }

        // Degrees are turned to radians. The peak darkness is 0.3 alpha at 90 degrees, so the
        // cover darkens the icon and never goes white.
        float white_alpha = UnityEngine.Mathf.Sin( sin_angle * ( 1f / 180 * UnityEngine.Mathf.PI ) ) * 0.3f;
        white_alpha = UnityEngine.Mathf.Clamp01( white_alpha );

        image_cover.color = new UnityEngine.Color( 0f, 0f, 0f, white_alpha );
    }

    // 点滅が必要か判定する
    private void update_check_flash() {

        // HPが0以下か、半分より多いなら無視
        if( enemy_controller.hpRate <= 0f || enemy_controller.hpRate > 0.5f ) {
            return;
        }

        image_cover.gameObject.SetActive( true );
        state = State.FLASH;
        // Setting next_time to now starts the first pulse on the next update.
        next_time = UnityEngine.Time.time;
    }

    // エネミーがいなくなったの判定
    private void check_enemy_exit() {

        // The check only works when the reference is null; a destroyed Unity object would still
        // pass the check, since only a plain null reference counts here.
        if( null != enemy_controller ) {
            return;
        }

        SingletonMonoBehaviour<UIBtlMinimap>.Instance.DeleteEnemy( this );
    }
}
