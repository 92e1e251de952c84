/*
 * Builds and drives one character illustration on a UI canvas. The constructor creates a
 * zero-sized move node under the given root and an Image child under that node, and gives each its
 * own UIAnimationController. Show, Hide, SetSpot and SetMoveAnimation only set colors and sizes or
 * queue requests. ExecAnimation then turns the queued fade and move into two animations, one on
 * the image color and one on the move node position, and clears the queue. The is_spot flag picks
 * the white or grey tint for every color the class sets, and isEndAnimation and ForceAnimationEnd
 * read or finish both controllers together.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>立ち絵管理クラス</summary>
public class StoryPartCutIllust
{
    /// <summary>立ち絵画像の本来の高さ</summary>
    const float SPRITE_BASE_VERT = 1024.0f;

    /// <summary>スプライトをどれだけ引き延ばして表示するか</summary>
    const float SPRITE_SCALE = 1080.0f / SPRITE_BASE_VERT;

    /// <summary>移動アニメーションを管理するオブジェクト</summary>
    RectTransform rect_move_node = default;
    /// <summary>心理アニメーションを管理するオブジェクト</summary>
    UIAnimationController animation_move_node = default;
    /// <summary>立ち絵　スプライトを持つ <see cref="Image"/></summary>
    Image image_cut_illust = default;
    /// <summary>立ち絵 の アニメーションを管理するオブジェクト</summary>
    UIAnimationController animation_cut_illust = default;

    /// <summary>スポットがあたっているような表示か</summary>
    bool is_spot = true;

    /// <summary>フェードにかける時間</summary>
    float animation_time_fade = 0;
    /// <summary>移動にかける時間</summary>
    float animation_time_move = 0;

    /// <summary>フェードインの指示が出ているか</summary>
    bool do_fade_in = false;
    /// <summary>移動の指示が出ているか</summary>
    bool do_move = false;
    /// <summary>フェードアウトの指示が出ているか</summary>
    bool do_fade_out = false;
    /// <summary>移動先座標</summary>
    Vector2 move_target_position = Vector2.zero;

    /// <summary>暗い時の色</summary>
    readonly Color32 COLOR_GREY = new Color32(120, 120, 120, 255);
    /// <summary>明るい時の色</summary>
    readonly Color32 COLOR_WHITE = new Color32(255, 255, 255, 255);

    //========================================= method

    public StoryPartCutIllust( GameObject _root_object )
    {
        // With no root, every field stays null; isEndAnimation then reports true and
        // ForceAnimationEnd does nothing.
        if ( null == _root_object ) { return; }

        // Nodeを追加する
        GameObject root_node = new GameObject();
        root_node.transform.SetParent( _root_object.transform );

        // The move node is the position that move animations change; its zero size makes it a pure
        // anchor point for the illustration child.
        rect_move_node = root_node.GetComponentWithAdd<RectTransform>();
        rect_move_node.sizeDelta = Vector2.zero;
        rect_move_node.anchoredPosition = Vector2.zero;
        animation_move_node = root_node.AddComponent<UIAnimationController>();

        GameObject node = new GameObject();
        node.transform.SetParent( root_node.transform );

        // The image starts fully transparent, so nothing shows until Show sets a color.
        image_cut_illust = node.AddComponent<Image>();
        image_cut_illust.raycastTarget = false;
        image_cut_illust.color = Color.clear;

        var node_rect = image_cut_illust.rectTransform;
        {
            // A top-center pivot at zero anchored position hangs the illustration downward from
            // the move node's point, so a taller sprite extends further down instead of being
            // centered.
            node_rect.pivot = new Vector2(0.5f, 1.0F);
            node_rect.anchoredPosition = Vector2.zero;
        }

        animation_cut_illust = node.AddComponent<UIAnimationController>();
    }


    /// <summary>
    /// アニメーションが終了しているか
    /// </summary>
    public bool isEndAnimation
    {
        get
        {
            bool is_end_cut_illust = true;

            if ( null == animation_move_node
                || null == animation_cut_illust )
            {
                return true;
            }

            // Both the move and the color animation must have finished; either one still running
            // keeps this false.
            return   animation_move_node.is_end
                  && is_end_cut_illust == animation_cut_illust.is_end;
        }
    }


    /// <summary>
    /// 画像・ポジションを指定して表示
    /// </summary>
    /// <param name="_anchored_position">座標</param>
    /// <param name="_sp">画像</param>
    /// <param name="_fade_time">フェード時間</param>
    public void Show( Vector2 _anchored_position, Sprite _sp, float _fade_time )
    {
        rect_move_node.anchoredPosition = _anchored_position;
        image_cut_illust.sprite = _sp;

        // nullの場合はサイズを0にしておく
        if ( null == _sp ) {
            image_cut_illust.rectTransform.sizeDelta = Vector2.zero;
        } else {
            // Sprites are stretched so that a 1024-pixel-tall image fills 1080 units; a 512x1024
            // sprite becomes 540x1080.
            image_cut_illust.rectTransform.sizeDelta = _sp.rect.size * SPRITE_SCALE;
        }

        // With a fade time, the color is set to the spot tint at alpha 0 and only the fade-in flag
        // and time are queued, so nothing animates until ExecAnimation runs. Without a fade time
        // the image appears at full alpha at once.
        var fade_color = is_spot ? COLOR_WHITE : COLOR_GREY;

        if ( _fade_time > 0.0f )
        {
            do_fade_in = true;
            animation_time_fade = _fade_time;
            fade_color.a = 0;
        }
        image_cut_illust.color = fade_color;
    }


    /// <summary>
    /// 立ち絵を非表示
    /// </summary>
    /// <param name="_fade_time">フェード時間</param>
    public void Hide( float _fade_time )
    {
        // A zero or negative time hides at once by zeroing alpha while keeping the spot tint, so a
        // later fade-in starts from the right hue.
        if ( _fade_time <= 0.0f ) {
            var fade_color = is_spot ? COLOR_WHITE : COLOR_GREY;
            fade_color.a = 0;
            image_cut_illust.color = fade_color;
            return;
        }

        // A positive time only queues the fade-out; ExecAnimation starts it.
        do_fade_out = true;
        animation_time_fade = _fade_time;
    }


    /// <summary>
    /// スポットが当たっているときの設定
    /// </summary>
    /// <param name="_is_active">スポットがあたっているか</param>
    public void SetSpot( bool _is_active )
    {
        is_spot = _is_active;

        // Copying the current alpha keeps a hidden illustration hidden and a visible one visible,
        // so only the tint changes.
        Color tmp_color = _is_active ? COLOR_WHITE : COLOR_GREY;
        tmp_color.a = image_cut_illust.color.a;
        image_cut_illust.color = tmp_color;

        if ( _is_active )
        {
            // Making the node the last sibling draws the spotlit illustration over the other
            // illustrations under the same parent.
            rect_move_node.transform.SetAsLastSibling();
        }
    }


    /// <summary>
    /// 移動アニメーションをセットする
    /// </summary>
    /// <param name="_target_pos">移動先の座標</param>
    /// <param name="_time">移動にかかる時間</param>
    public void SetMoveAnimation( Vector2 _target_pos, float _time )
    {
        // This only stores the request; ExecAnimation starts the move from wherever the move node
        // is at that moment.
        do_move = true;
        move_target_position = _target_pos;
        animation_time_move = _time;
    }


    /// <summary>
    /// 指定された内容でアニメーションを実行
    /// </summary>
    public void ExecAnimation()
    {
        // 何も実行しないなら終了
        if ( false == do_fade_in
            && false == do_fade_out
            && false == do_move )
        {
            // With nothing queued, this returns before touching either controller.
            return;
        }

        var anim_param = new ParamUIAnimation();

        // Fade-in takes precedence when both fade flags are set. For example, with spot off, a
        // queued fade-in animates from grey at alpha 0 to grey at alpha 1 over
        // animation_time_fade.
        if (do_fade_in) {
            Color target_color = is_spot ? COLOR_WHITE : COLOR_GREY;
            anim_param.SetColorAnimation(image_cut_illust.color, target_color, InterpolationType.LINEAR);
            
        } else if (do_fade_out) {
            // Fade-out keeps the current tint and drives alpha to 0, starting from whatever color
            // the image has now.
            Color target_color = is_spot ? COLOR_WHITE : COLOR_GREY;
            target_color.a = 0.0F;
            anim_param.SetColorAnimation(image_cut_illust.color, target_color, InterpolationType.LINEAR);
        }

        // The color controller is run even when only a move was queued; in that case the fade time
        // passed here is 0.
        anim_param.SetAnimationTime( animation_time_fade );
        animation_cut_illust.RunAnimation( anim_param );

        // 移動はこっちでやる
        anim_param = new ParamUIAnimation();

        if ( do_move ) {
            // The move goes from the node's current anchored position to the target; the move
            // controller is run even when only a fade was queued, with a time of 0.
            anim_param.SetTranslateAnimation( rect_move_node.anchoredPosition, move_target_position, InterpolationType.LINEAR );
        }

        anim_param.SetAnimationTime( animation_time_move );
        animation_move_node.RunAnimation( anim_param );

        // 実行したので指定を削除しておく
        animation_time_fade = 0.0f;
        // Clearing the times and flags makes the next ExecAnimation without new requests return
        // early instead of replaying the same animations.
        animation_time_move = 0.0f;

        do_fade_in = false;
        do_fade_out = false;
        do_move = false;

    }


    /// <summary>
    /// 実行中のアニメーションを強制的に終了させる
    /// </summary>
    public void ForceAnimationEnd()
    {
        if ( null == animation_move_node
          || null == animation_cut_illust )
        {
            return;
        }

        // Only a controller that has not finished is sent to its end, which leaves both in the
        // finished state that isEndAnimation checks.
        if ( false == animation_move_node.is_end ) {
            animation_move_node.SetToEnd();
        }

        if ( false == animation_cut_illust.is_end ) {
            animation_cut_illust.SetToEnd();
        }
    }
}
