/*
 * Turns a uGUI scroll view with a small, fixed pool of LayoutElement rows into a list over
 * max_data entries by recycling those rows. Each LateUpdate watches the content's anchored y. Near
 * the top edge the last row moves to the front, and near the bottom edge the first row moves to
 * the back. The content is then shifted by the moved row's height plus spacing so the view does
 * not jump, and the registered callback is told which data index the moved row now shows.
 * elapsed_position keeps the virtual scroll distance across these shifts. Awake must run before
 * SetMaxHeight, and RegisterEvent is expected before Refresh, which invokes the callback directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// レコーダーのデータ選択などに使うScroll
/// uGUIのScrollRectを元に作っているので、ScrollRectがないと動かない
/// </summary>
public class ItemUsedScroll : MonoBehaviour
{
    /// <summary>
    /// Distance from either content edge at which LateUpdate recycles a row.
    /// </summary>
    private const float margine = 2.0f;//スクロールで切り替わる判定
    /// <summary>
    /// Extra offset used by reset so that a non-top position sits just past the recycling
    /// threshold.
    /// </summary>
    private const float sub_margin = 0.1f;
		
    /// <summary> スクロール中かどうか </summary>
    public bool isScroll
    {
        get
        {
            return scroll_rect != null ? scroll_rect.isScroll : false;
        }
    }
    /// <summary> スクロール範囲 正規化</summary>
    public float normalizedHeight
    {
        get{
            // Negative distances, from over-scrolling above the top, count as 0. For example,
            // max_height 800 and elapsed 200 give 0.25, and a max_height of 0 gives 0 through the
            // zero reciprocal.
            var h_pos = elapsed_position < 0.0f ? 0.0f : elapsed_position;
            return Mathf.Clamp( h_pos * reciprocal_max_height, 0.0f, 1.0f );
        }
    }
    /// <summary> 現在のスクロール領域 </summary>
    public float currentHeight
    {
        get { return elapsed_position; }
    }
    /// <summary> 最大の高さ </summary>
    public float maxHeight
    {
        get
        {
            // Adds back the viewport height, twice harf_height, that SetMaxHeight subtracted,
            // giving the full content height that was passed in.
            var height = max_height + harf_height * 2.0f;
            return Mathf.Clamp( height, 0.0f, height );
        }
    }
    /// <summary> データをともにスクロールさせるitemたち </summary>
    public GameObject[] arrayItemObjects
    {
        get{
            // Built fresh on each call in the current list order, which changes as rows are
            // recycled.
            var temp = new List<GameObject>();
            foreach ( var item in item_objects ) {
                temp.Add( item.gameObject );
            }
            return temp.ToArray();
        }
    }
    /// <summary> 一つのitemの間隔 </summary>
    public float itemSpacing { get; private set; }
    /// <summary> スクロール対象 </summary>
    [SerializeField] private UIScrollRect scroll_rect;
    /// <summary> 一番上のデータが何個目のデータか </summary>
    private int item_number = 0;
    /// <summary> 一つのitemの高さ </summary>
    private float harf_height = 0.0f;
    /// <summary> データ取得事がに呼ぶコールバック </summary>
    private OnScrollUsedEvent used_event = null;
    /// <summary> 一つ前の地点 </summary>
    private float old_anchored_position = 0.0f;
    /// <summary> スクロール領域変化 </summary>
    private float elapsed_position = 0.0f;
    /// <summary> 最大のスクロール領域 </summary>
    private float max_height = 0.0f; 
    /// <summary> 逆数スクロール領域 </summary>
    private float reciprocal_max_height = 0.0f;
    /// <summary> 動かしているLayoutElementの数 </summary>
    private int active_objects_count = 0;
    /// <summary> データをともにスクロールさせるitemたち </summary>
    [SerializeField] private List<LayoutElement> item_objects = new List<LayoutElement>();
    /// <summary> データの総数 </summary>
    [SerializeField] private int max_data = 1;
    /// <summary> 移動用のコルーチンが終わったか </summary>
    private bool is_coroutine_end = true;
    /// <summary> スクロールの移動方法 </summary>
    private enum ScrollState
    {
        Up = 0,
        Down,
    }

    private void Awake()
    {
        // Scroll領域の設定
        if ( scroll_rect == null ) {
            return;
        }
        // HeightがAnchorで指定出来ないので,Awake時に取って保存する
        harf_height = scroll_rect.GetComponent<RectTransform>().sizeDelta.y * 0.5f;

        // Without a VerticalLayoutGroup on this object, Awake stops here, leaving itemSpacing at 0
        // and the rows unparented.
        VerticalLayoutGroup group = this.transform.GetComponent<VerticalLayoutGroup>();
        if ( null == group ) {
            return;
        }
        itemSpacing = group.spacing;

        foreach ( var item in item_objects ) {
            // Reparenting in list order and appending each row makes sibling order match
            // item_objects, which translate_item relies on when it moves rows to either end.
            item.transform.SetParent( scroll_rect.content.transform );
            item.transform.SetAsLastSibling();
        }
        // Seeds the previous position so that the first LateUpdate delta is zero.
        old_anchored_position = scroll_rect.content.anchoredPosition.y;
        active_objects_count = item_objects.Count;
    }

    void LateUpdate()
    {
        if ( scroll_rect == null ) { return; }
        // Recycling and distance tracking both pause while set_to_buttom is repositioning the
        // content.
        if (!is_coroutine_end) { return; }

        // The content's y equals harf_height at the top (see reset), so this fires within margine
        // of the top edge. The next branch fires within margine of the content height minus
        // harf_height.
        if ( scroll_rect.content.anchoredPosition.y <= harf_height + margine ) {
            //上部に移動
            if ( item_number > 0 ) {
                translate_item( ScrollState.Up );
            }
        } else if ( scroll_rect.content.anchoredPosition.y >= scroll_rect.content.sizeDelta.y - harf_height - margine ) {
            //下部
            if (item_number + item_objects.Count - 1 < max_data - 1) {
                // Recycles downward only while the bottom row's index, item_number plus the row
                // count minus one, is below the last data index.
                translate_item( ScrollState.Down );
            }
        }
        //誤差（バグ）を避けるためにOld-Newで見る
        elapsed_position += scroll_rect.content.anchoredPosition.y - old_anchored_position;
        old_anchored_position = scroll_rect.content.anchoredPosition.y;
    }
    
    /// <summary>
    /// 座標をスクロールしている方向に合わせる
    /// </summary>
    private void translate_item( ScrollState _state )
    {
        var add_pos = Vector2.zero;
        float height = 0.0f;
        float sum_height = 0.0f;
        switch ( _state ) 
        {
        //上スクロール
        case ScrollState.Up:
            {
                // Takes the bottom row, makes it first in both the list and the hierarchy, and
                // decrements item_number so the callback receives the index now shown at the top.
                var send_item = item_objects[ item_objects.Count - 1 ];
                height = send_item.preferredHeight;
                item_objects.RemoveAt( item_objects.Count - 1 );
                item_objects.Insert( 0, send_item );
                send_item.transform.SetAsFirstSibling();
                item_number--;

                //先頭のitemが何番目のdataかをevent情報として渡す
                if ( used_event != null ) { 
                    // The callback may change the row's content, so the offset below reads
                    // preferredHeight after it returns.
                    used_event( item_number, send_item.gameObject.name );
                }
                //動かした分座標を戻す
                add_pos = scroll_rect.content.anchoredPosition;
                sum_height = send_item.preferredHeight + itemSpacing;
                add_pos.y += sum_height;
                // elapsed_position is reduced by sum_height before LateUpdate adds this frame's
                // delta, which includes this same shift. The two cancel, so only the user's own
                // scrolling changes the virtual distance.
                scroll_rect.content.anchoredPosition = add_pos;

                //webGLで上にスクロールするとドラッグが止まらなくなるバグ対応
				scroll_rect.RefreshDrag();

                //一時的に高さを減らす
                elapsed_position -= sum_height;
            }
            break;

        //下スクロール
        case ScrollState.Down:
            {
                var send_item = item_objects[ 0 ];
                item_objects.RemoveAt( 0 );
                item_objects.Add( send_item );
                send_item.transform.SetAsLastSibling();
                height = send_item.preferredHeight;

                item_number++;
                //先頭のitemが何番目のdataかをevent情報として渡す
                if ( used_event != null ) {
                    // Reports the bottom row's index. For example, 5 rows and item_number 3 after
                    // the increment give 7.
                    used_event(
                        item_number + item_objects.Count - 1,
                        send_item.gameObject.name
                    );
                }
                //動かした分座標を戻す(height変わる可能性があるので、もう一度計算)
                add_pos = scroll_rect.content.anchoredPosition;
                // Algebraically this equals the height read before the callback plus itemSpacing,
                // so the content moves down by the space the row left at the top.
                sum_height = (height - send_item.preferredHeight) + send_item.preferredHeight + itemSpacing;
                add_pos.y -= sum_height;
                scroll_rect.content.anchoredPosition = add_pos;

                //webGLで下にスクロールするとドラッグが止まらなくなるバグ対応
				scroll_rect.RefreshDrag();

                //一時的に高さを増やす
                elapsed_position += sum_height;
            }
            break;

        default: return;
        }
        // Plays one scroll sound per recycled row.
        play_se_scroll();
    }
	
    /// <summary>
    /// スクロールが数値を返すように設定
    /// </summary>
    public void RegisterEvent( OnScrollUsedEvent _used_event )
    {
        used_event = _used_event;        
    }

    /// <summary>
    /// スクロールさせるデータの数を変更
    /// 変更が大きい場合は一番先頭まで巻き戻すので注意
    /// </summary>
    public void SetDataSize( int _size )
    {
        // Activates the first _size rows and hides the rest, so active_objects_count becomes the
        // smaller of _size and the row count. For example, 8 rows and _size 3 leave 3 active.
        // item_number and positions are not changed here.
        max_data = _size;
        active_objects_count = 0;
        for ( int i = 0; i < item_objects.Count; i++ ) {
            if ( i >= _size ) {
                item_objects[i].gameObject.SetActive( false );
                continue;
            }
            item_objects[i].gameObject.SetActive( true );
            active_objects_count++;
        }
    }

    /// <summary>
    /// スクロールを先頭まで戻す
    /// </summary>
    private void reset()
    {
        scroll_rect.Stop();
        // At the top the content sits at harf_height. Otherwise it sits margine plus sub_margin
        // past that, beyond the upward recycling threshold, so LateUpdate does not immediately
        // move a row.
        var y_pos = item_number == 0 ? harf_height : harf_height + margine + sub_margin;
        scroll_rect.content.anchoredPosition = new Vector2( 0.0f, y_pos );
        elapsed_position = 0.0f;
        // Syncing the previous position keeps this reposition out of the next LateUpdate delta.
        old_anchored_position = scroll_rect.content.anchoredPosition.y;
    }

    /// <summary>
    /// itemを再配置する
    /// </summary>
    /// <param name="_item_size">一つのitemの高さ</param>
    public void Refresh( float _item_size )
    {
        var enable_coroutine = false;
        // A negative max_height means the content is shorter than the viewport (see SetMaxHeight),
        // so the list returns to the first entry.
        if ( max_height < 0.0f ) {
            item_number = 0;
            reset();
        } else if ( item_number + active_objects_count >= max_data ) {
            //n行（active_objects_count）そのまま表示できる数を超えれば次回の処理を有効化する
            int height_num = active_objects_count - ( max_data - item_number );
            elapsed_position -= height_num * _item_size;
            item_number -= height_num;
            enable_coroutine = true;
        }

        // Rows are re-requested top to bottom starting from item_number, stopping at the last data
        // index.
        for ( var i = 0; i < item_objects.Count; i++ ) {
            //RequestNumが最大数を超えないように
            if ( i + item_number >= max_data ) { break; }
            //下部分のいらないデータを捨て、新しいデータを先頭に差し込む
            used_event( i + item_number, item_objects[i].gameObject.name );
        }

        //スクロール位置を合わせる
        if ( enable_coroutine && gameObject.activeInHierarchy ) {
            // is_coroutine_end stays false until set_to_buttom finishes, which suspends
            // LateUpdate. When the object is inactive, no coroutine starts and the flag stays
            // true.
            is_coroutine_end = false;
            StartCoroutine( set_to_buttom() );
        }
    }

    /// <summary>
    /// どのくらいのデータを一番上に表示させるか
    /// </summary>
    /// <param name="_data_num">一番上に表示させるデータ</param>
    /// <param name="_elapsed_height">移動分の高さ</param>
    public void ForceDataSelect( int _data_num, float _elapsed_height )
    {
        bool enable_coroutine = false;
        if ( max_height < 0.0f ) {
            _elapsed_height = 0.0f;
            _data_num = 0;
            enable_coroutine = false;
        } else if ( _data_num + active_objects_count >= max_data ) {
            // Pulls the start back by the overflow. For example, max_data 10, 5 active rows and
            // _data_num 7 give 5.
            _data_num -= ( _data_num + active_objects_count ) - max_data;
            enable_coroutine = true;
        }

        // An index still outside 0 to max_data minus one, including a negative one passed in,
        // leaves everything unchanged.
        if ( _data_num < 0 || _data_num >= max_data ) {
            return;
        }
        // item_number is set before reset because reset chooses the top or past-threshold position
        // from it.
        item_number = _data_num;

        //先頭にもってくる
		reset();

        //スクロール量を設定
        elapsed_position = _elapsed_height;

        //どのデータが選択されたか
        if ( used_event == null ) { return; }
        for ( var i = 0; i < item_objects.Count; i++ ) {
            //RequestNumが最大数を超えないように
            if ( i + item_number >= max_data ) { break; }
            //下部分のいらないデータを捨て、新しいデータを先頭に差し込む
            used_event( i + item_number, item_objects[i].gameObject.name );
        }

        //スクロールの最下部に移動
        if ( enable_coroutine && gameObject.activeInHierarchy ) {
            is_coroutine_end = false;
            StartCoroutine( set_to_buttom() );
        }
    }

    /// <summary>
    /// 最下部にスクロール位置を設定
    /// </summary>
    private IEnumerator set_to_buttom()
    {
        // Resumes one frame after being started.
        yield return null;
        if ( scroll_rect == null || scroll_rect.content == null ) { yield break; }
        //最大スクロール地点、最下部よりスクロールを余分に下に持っていくことは出来ない
        float _buttom_elapsed = max_height;
        // Places the content the remaining distance above its bottom position. For example,
        // max_height 800 and elapsed 700 put it 100 above sizeDelta.y minus harf_height. An
        // elapsed value at or past 800 pins the content to the bottom and clamps elapsed_position
        // to 800.
        if (_buttom_elapsed - elapsed_position > 0.0f) {
            scroll_rect.content.anchoredPosition = new Vector2(
                0.0f,
                scroll_rect.content.sizeDelta.y - harf_height - (_buttom_elapsed - elapsed_position)
                );
        } else {
            scroll_rect.content.anchoredPosition = new Vector2(0.0f, scroll_rect.content.sizeDelta.y - harf_height);
            elapsed_position = _buttom_elapsed;
        }
        old_anchored_position = scroll_rect.content.anchoredPosition.y;
        is_coroutine_end = true;
    }

    /// <summary>
    /// スクロールを停止させるためのメソッド
    /// </summary>
    public void StopScroll()
    {
        scroll_rect.Stop();
    }

    /// <summary>
    /// スクロール最大値を設定
    /// </summary>
    public void SetMaxHeight( float _max_height )
    {
        // Stores the scrollable distance, content height minus viewport height; for example, 1000
        // with a 200 viewport gives 800. It depends on harf_height, so Awake must have run first.
        // A zero result also zeroes the reciprocal.
        max_height = _max_height - ( harf_height * 2.0f );
        reciprocal_max_height = max_height == 0.0f ? 0.0f : 1.0f / max_height;
    }
	
    /// <summary>
    /// scroll SE
    /// </summary>
    private void play_se_scroll()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SCROLL );
    }
}
