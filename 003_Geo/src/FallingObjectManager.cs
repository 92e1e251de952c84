/*
 * Keeps a pool of 300 falling objects for the title screen. Awake fixes the kind to dust, and
 * Start asynchronously requests the prefab for that kind. The load callback then creates and
 * initializes the whole pool. After that, Update activates at most one free object each time the
 * kind's interval passes and advances every object each frame. The kind's enum value indexes both
 * the prefab-name table and the interval table, so the enum order and both arrays must stay
 * aligned.
 */
using UnityEngine;


/// <summary>
/// 落下物マネージャー
/// </summary>
public class FallingObjectManager : SingletonDeletableMonoBehaviour<FallingObjectManager>
{    
    #region ローカル定数

    /// <summary>
    /// 最大数
    /// </summary>
    private const int MAXIMUM_NUMBER_OF_FALLING_OBJECTS = 300;

    /// <summary>
    /// 落下物の発動間隔
    /// </summary>
    private float[] TIME_INTERVAL_ACTIVATE_FALLING_OBJECTS = {
        0.7f,
        0.1f
    };
    
    /// <summary>
    /// 読み込みパス
    /// </summary>
    private string[] PREFABS_PATH = {
        "TitleDust",
        "TitleSnow"
    };

    #endregion


    #region プロパティ

    /// <summary>
    /// ロード終了判定
    /// </summary>
    /// <value><c>true</c> if is load end; otherwise, <c>false</c>.</value>
    public bool IsLoadEnd
    {
        // Becomes true only once the callback has built the pool, because loaded_prefab is
        // assigned last.
        get { return ! ( null == this.loaded_prefab ); }
    }

    #endregion
    

    #region オーバーライドメソッド

    public void Awake()
    {
        this.type_falling_object = FALLING_OBJECT.DUST;
        SetParent("TitleManager");
    }

    public void Start()
    {
        // For DUST this loads "Prefabs/TitleDust".
        string path = "Prefabs/" + this.PREFABS_PATH [(int)this.type_falling_object];

        // 非同期で生成
        Singleton<ResourceManager>.Instance.LoadResourceFromResourcesAsync<GameObject>(path, 0
                                                                                      , callback_finished_load);
    }

    /// <summary>
    /// Disposes only the resource holder; loaded_prefab stays assigned, so IsLoadEnd still reports
    /// true afterwards.
    /// </summary>
    public void Release()
    {
        if( this.loaded_prefab != null )
        {
            this.loaded_prefab.Dispose();
        }
    }

    #endregion


    #region メソッド

    private void callback_finished_load(ResourceHolder _load_object, int _kickback_id)
    {
        // A null holder or a missing resource leaves the pool unbuilt, so Update stays idle and
        // IsLoadEnd stays false.
        if (_load_object == null) {
            return;
        }

        // ロードしたプレファブの取得
        var prefab = _load_object.GetResource<GameObject>();

        // ロードに失敗したらnullが返ってくる
        if (null == prefab) {
            return;
        }


        // 落下物を生成
        this.falling_objects = new FallingObject[MAXIMUM_NUMBER_OF_FALLING_OBJECTS];
        // Each slot gets its own instance made from the one loaded prefab.
        for (int i = 0; i < this.falling_objects.Length; i++) {
            this.falling_objects [i] = this.create_falling_object (this.type_falling_object, prefab);
        }
        // Assigned after the loop, so IsLoadEnd turns true only over a fully built pool.
        this.loaded_prefab = _load_object;
    }

    /// <summary>
    /// Returns null for a kind the switch does not handle, and Update skips null slots.
    /// </summary>
    private FallingObject create_falling_object(FALLING_OBJECT _type_falling_object, GameObject _game_object)
    {
        FallingObject tmp = null;

        switch (_type_falling_object) {
        case FALLING_OBJECT.DUST:
            tmp = new FallingDust();
            break;
        case FALLING_OBJECT.SNOW:
			tmp = new FallingSnow();
            break;
        default:
            break;
        }

        if (tmp != null) {
            tmp.Create(_game_object);
            tmp.Initialize();
        }

        return tmp;
    }

    public void Update()
    {
        if (this.falling_objects == null) {
            return;
        }

        this.timer_activate_falling_object += Time.deltaTime;
        // For dust the interval is 0.7 s, so roughly one new particle appears every 0.7 s plus up
        // to one frame, because the timer resets to zero rather than carrying the overshoot.
        if (this.timer_activate_falling_object > this.TIME_INTERVAL_ACTIVATE_FALLING_OBJECTS[(int)this.type_falling_object]) {
            this.activate_falling_object ();
            this.timer_activate_falling_object = 0.0f;
        }

        // Every slot is updated each frame; hidden ones return at once.
        for (int i = 0; i < this.falling_objects.Length; i++) {
            if (this.falling_objects[i] != null) {
                this.falling_objects [i].Update();
            }
        }
    }

    private void activate_falling_object()
    {
        // Scans for the first hidden object. When all 300 are active, nothing is activated in this
        // interval.
        for (int i = 0; i < FallingObjectManager.MAXIMUM_NUMBER_OF_FALLING_OBJECTS; i++) {
            if (this.falling_objects [i].GetActive () == false) {
                this.falling_objects [i].Activate ();
                break;
            }
        }
    }

    #endregion


    #region プライベートメンバ変数    

    /// <summary>
    /// 落下物の種類
    /// </summary>
    private enum FALLING_OBJECT
    {
        DUST,        // 粉
        SNOW         // 雪
    }

    /// <summary>
    /// 落下物
    /// </summary>
    private FallingObject[] falling_objects;

    /// <summary>
    /// 落下物の種類
    /// </summary>
    private FALLING_OBJECT type_falling_object;

    /// <summary>
    /// 落下物発動カウンター
    /// </summary>
    private float timer_activate_falling_object;

    /// <summary>
    /// ロード済みリソース
    /// </summary>
    private ResourceHolder loaded_prefab;

    #endregion
}
