/*
 * Shows the detail panel for one gacha item: its name, icon and a set of rarity stars that appear
 * one by one. Awake publishes the component through the static Instance field, which GashaResult
 * uses to send item data and to register the callback that runs when the panel's collision button
 * is tapped. SetDetailData only records the rarity. The next Update hides all thirteen star
 * objects and queues the ones for that rarity, and later Updates reveal one queued star each time
 * more than BLINK_INTERVAL seconds have passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガシャ結果詳細クラス
/// </summary>
public class GashaResultDetail : MonoBehaviour
{
    /// <summary>
    /// 星を順に表示する間隔
    /// </summary>
    private const float BLINK_INTERVAL = 0.1f;

    /// <summary>
    /// インスタンス
    /// </summary>
    public static GashaResultDetail Instance = null;

    /// <summary>
    /// アイコン(横)
    /// </summary>
    [SerializeField] private GameObject star_odd_1;

    /// <summary>
    /// アイコン(右下)
    /// </summary>
    [SerializeField] private GameObject star_odd_2;

    /// <summary>
    /// アイコン(左下)
    /// </summary>
    [SerializeField] private GameObject star_odd_3;

    /// <summary>
    /// アイコン(センター)
    /// </summary>
    [SerializeField] private GameObject star_odd_4;

    /// <summary>
    /// アイコン(左上)
    /// </summary>
    [SerializeField] private GameObject star_odd_5;

    /// <summary>
    /// アイコン(右上)
    /// </summary>
    [SerializeField] private GameObject star_odd_6;

    /// <summary>
    /// アイコン(上)
    /// </summary>
    [SerializeField] private GameObject star_odd_7;

    /// <summary>
    /// アイコン(左右上側)
    /// </summary>
    [SerializeField] private GameObject star_even_1;

    /// <summary>
    /// アイコン(左中)
    /// </summary>
    [SerializeField] private GameObject star_even_2;

    /// <summary>
    /// アイコン(センター左側)
    /// </summary>
    [SerializeField] private GameObject star_even_3;

    /// <summary>
    /// アイコン(センター右側)
    /// </summary>
    [SerializeField] private GameObject star_even_4;

    /// <summary>
    /// アイコン(右中)
    /// </summary>
    [SerializeField] private GameObject star_even_5;

    /// <summary>
    /// アイコン(左右下側)
    /// </summary>
    [SerializeField] private GameObject star_even_6;

    /// <summary>
    /// 獲得したのテキス
    /// </summary>
    [SerializeField] private UnityEngine.UI.Text text_get;

    /// <summary>
    /// アイテムのアイコン
    /// </summary>
    [SerializeField] private ItemIcon item_icon;

    /// <summary>
    /// アイテム名
    /// </summary>
    [SerializeField] private UnityEngine.UI.Text text_item_name;

    /// <summary>
    /// ガシャ演出で画像タップ時のコリジョンオブジェクト
    /// </summary>
    [SerializeField] private CommonButton gasha_result_collision;


    /// <summary>
    /// 作成する星のレアリティが更新されているか
    /// </summary>
    private bool is_update_rarity;

    /// <summary>
    /// 作成する星のレアリティ
    /// </summary>
    private int rarity;

    /// <summary>
    /// タイムカウンタ
    /// </summary>
    private float time_counter;

    /// <summary>
    /// 作成する星のオブジェクトを保持するキュー
    /// </summary>
    private Queue<GameObject> queue_stars;

    /// <summary>
    /// ガシャ演出で画像タップ時のコールバック
    /// </summary>
    private System.Action callback_gasha_result_collision;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // The most recently awakened GashaResultDetail becomes Instance; nothing here clears it.
        Instance = this;
        queue_stars = new Queue<GameObject>();
        time_counter = 0.0f;
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start () {
        // The heading text comes from the menu text table, and the collision button is wired to
        // on_tap_gasha_result_collision.
        text_get.text = Singleton<TextDataManager>.Instance.GetMenuTextData(WordsAndText.MenuTextID.GashaResultDetailGet);
        gasha_result_collision.SetResponse(on_tap_gasha_result_collision);

    }
	
	/// <summary>
	/// Update
	/// </summary>
	void Update () {
	    // The rebuild is deferred to Update, so several SetDetailData calls within one frame leave
	    // only the last rarity.
	    if(is_update_rarity == true)
        {
            update_queue_stars(rarity);
            is_update_rarity = false;
        }

        if(queue_stars.Count != 0)
        {
            // With 0.03-second frames the counter reads 0.03, 0.06, 0.09 and then 0.12, so a star
            // appears on the fourth frame; the counter then returns to 0, dropping the 0.02
            // excess.
            time_counter += Time.deltaTime;
            if(time_counter > BLINK_INTERVAL)
            {
                GameObject star = queue_stars.Dequeue();
                star.SetActive(true);
                time_counter = 0;
            }
        }
	}

    /// <summary>
    /// ガシャ演出の表示設定
    /// </summary>
    /// <param name="_item_name">アイテム名</param>
    /// <param name="_item_icon_param">アイテムアイコンのパラメータ</param>
    /// <param name="_rarity">星の数</param>
    public void SetDetailData(string _item_name, ItemIconParam _item_icon_param, int _rarity)
    {
        text_item_name.text = _item_name;
        item_icon.SetIcon(_item_icon_param);
        rarity = _rarity;
        is_update_rarity = true;
    }


    /// <summary>
    /// ガシャ演出当たり判定用のオブジェクトのタップ時のコールバック設定
    /// </summary>
    /// <param name="_callback_gasha_result_collision">ガシャ演出当たり判定用のオブジェクトのタップ時のコールバック</param>
    public void SetCallbackGashaResultCollision(System.Action _callback_gasha_result_collision)
    {
        callback_gasha_result_collision = _callback_gasha_result_collision;
    }

    /// <summary>
    /// ガシャ演出のタップ時のコールバック
    /// </summary>
    private void on_tap_gasha_result_collision()
    {
        // The callback is null when nothing is registered, for example after end_detail or End.
        // The handler is set on the button again after the callback runs.
        if (callback_gasha_result_collision != null)
        {
            callback_gasha_result_collision();
        }
        gasha_result_collision.SetResponse(on_tap_gasha_result_collision);
    }

    /// <summary>
    /// 星用のキューを更新する
    /// </summary>
    /// <param name="_rarity">作成する星の数</param>
    private void update_queue_stars(int _rarity)
    {
        //リセット
        star_odd_1.SetActive(false);
        star_odd_2.SetActive(false);
        star_odd_3.SetActive(false);
        star_odd_4.SetActive(false);
        star_odd_5.SetActive(false);
        star_odd_6.SetActive(false);
        star_odd_7.SetActive(false);

        star_even_1.SetActive(false);
        star_even_2.SetActive(false);
        star_even_3.SetActive(false);
        star_even_4.SetActive(false);
        star_even_5.SetActive(false);
        star_even_6.SetActive(false);

        // Clearing the queue drops any stars from the previous item that were not yet revealed,
        // and resetting the counter gives the first new star a full interval.
        queue_stars.Clear();

        //作成
        creat_equeue_stars(_rarity);
        time_counter = 0.0f;
    }

    /// <summary>
    /// 星のオブジェクト化を行う
    /// </summary>
    /// <param name="_rarity">作成する星の数</param>
    private void creat_equeue_stars( int _rarity )
    {
        // Odd counts use the odd slots centred on star_odd_4, and even counts use the even slots,
        // growing outward; for rarity 3 the queue holds star_odd_3, star_odd_4 and star_odd_5,
        // revealed in that order. Rarities outside 1 to 7 queue nothing and leave every star
        // hidden.
        switch (_rarity)
        {
            case 1:
                queue_stars.Enqueue(star_odd_4);

                break;
            case 2:
                queue_stars.Enqueue(star_even_3);
                queue_stars.Enqueue(star_even_4);

                break;
            case 3:
                queue_stars.Enqueue(star_odd_3);
                queue_stars.Enqueue(star_odd_4);
                queue_stars.Enqueue(star_odd_5);

                break;
            case 4:
                queue_stars.Enqueue(star_even_2);
                queue_stars.Enqueue(star_even_3);
                queue_stars.Enqueue(star_even_4);
                queue_stars.Enqueue(star_even_5);

                break;
            case 5:
                queue_stars.Enqueue(star_odd_2);
                queue_stars.Enqueue(star_odd_3);
                queue_stars.Enqueue(star_odd_4);
                queue_stars.Enqueue(star_odd_5);
                queue_stars.Enqueue(star_odd_6);

                break;
            case 6:
                queue_stars.Enqueue(star_even_1);
                queue_stars.Enqueue(star_even_2);
                queue_stars.Enqueue(star_even_3);
                queue_stars.Enqueue(star_even_4);
                queue_stars.Enqueue(star_even_5);
                queue_stars.Enqueue(star_even_6);

                break;
            case 7:
                queue_stars.Enqueue(star_odd_1);
                queue_stars.Enqueue(star_odd_2);
                queue_stars.Enqueue(star_odd_3);
                queue_stars.Enqueue(star_odd_4);
                queue_stars.Enqueue(star_odd_5);
                queue_stars.Enqueue(star_odd_6);
                queue_stars.Enqueue(star_odd_7);

                break;
            default:
                break;
        }
    }
}
