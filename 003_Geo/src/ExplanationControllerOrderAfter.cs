/// <summary>
/// Plays the sequence after an order is approved. The player is frozen, moved to a fixed spot with
/// the camera reset, and the screen fades in. An approval cut-in for the current order then plays,
/// control returns and a closing briefing is shown. It loads the same marker prefab as the other
/// controllers, through the same async callback and ready flag.
/// </summary>
public class ExplanationControllerOrderAfter : ExplanationControllerBase
{
    private const string MARKER_PATH = "Obj/Obj_008/Obj_008";

    private UnityEngine.GameObject marker;
    private bool is_end_load_marker; 
    
    public ExplanationControllerOrderAfter(UIExplanationRoot _explanation_root) : base(_explanation_root)
    {
    }

    /// <summary>
    /// Two NPC messages shown by the single talk call, read once when the static fields are
    /// initialized.
    /// </summary>
    private static string[] text_01 =
    {
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 51),
        Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.NpcMessage, 52),
    };

    protected override System.Collections.IEnumerator execute()
    {
        yield return null;

        System.Collections.IEnumerator _enumerator_move = null;
        System.Collections.IEnumerator _enumerator_talk = null;
        System.Collections.IEnumerator _enumerator_load = null;

        explanation_root.Init();
        load_marker();
        if(is_end_load_marker == false)
        {
            yield return null;
        }

        _enumerator_load = set_sprite(UIExplanationRoot.ExplanationCharacter.karina);
        while(_enumerator_load.MoveNext())
        {
            yield return null;
        }

        // The player is stopped and repositioned before the fade-in, so the move happens before
        // the screen is visible.
        player_stop();
        // Puts the player at a fixed position facing angle 345; the helper also resets the camera
        // rotation.
        set_player_position_and_camera(new UnityEngine.Vector3(1468, 1f, -1650), 345);

        // 演出終り後にフェードイン
        SingletonMonoBehaviour<UIFadeManager>.Instance.FadeIn();
        // Pauses for one second after starting the fade-in before the cut-in begins.
        yield return new UnityEngine.WaitForSeconds(1.0f);

        bool _finish_order_cut_in = false;
        // The cut-in's completion callback sets this local flag through the lambda, and the loop
        // below polls it once per frame.
        OrderApprovedAnnounceUI.Play(OrderCommon.GetOrderNameText(OrderCommon.GetOrderData(SingletonMonoBehaviour<OrderManager>.Instance.orderId)), () => { _finish_order_cut_in = true;});
        while(_finish_order_cut_in == false)
        {
            yield return null;
        }

        // Control comes back only after the cut-in has finished, before the closing briefing.
        player_start();

        //character序章
        explanation_root.SetActiveTapCollision(true);
        explanation_root.SetActiveTalkCharacterImage(true);
        explanation_root.SetPositionTalkCharacterImage(characterMoveStart);
        _enumerator_move = wait_move_character_x(characterMoveStart, characterMoveFinish, characterMoveSpeed);
        while(_enumerator_move.MoveNext())
        {
            yield return null;
        }

        explanation_root.SetActiveTalk(true);
        explanation_root.SetTextTalkName(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.CharacterName,5));

        _enumerator_talk = talk(get_text(1));
        while(_enumerator_talk.MoveNext())
        {
            yield return null;
        }
        explanation_root.SetActiveTalk(false);
        explanation_root.SetActiveTalkCharacterImage(false);
        explanation_root.SetActiveTapCollision(false);
    }

    private void player_stop()
    {
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(false);
        SingletonMonoBehaviour<GameManager>.Instance.playerController.ResetMotion(1f);
        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(false);
    }

    private void player_start()
    {
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SwitchEnableControl(true);
        SingletonMonoBehaviour<UIVirtualStick>.Instance.SetControllActive(true);
    }

    /// <summary>
    /// Sets position and facing through the player controller, then resets the camera rotation with
    /// false so the view follows the new facing.
    /// </summary>
    private void set_player_position_and_camera(UnityEngine.Vector3 _position, float _angle)
    {
        SingletonMonoBehaviour<GameManager>.Instance.playerController.SetPosition(_position, _angle);
        SingletonMonoBehaviour<GameManager>.Instance.playerCamera.ResetCameraRotation(false);
    }

    private void load_marker()
    {
        is_end_load_marker = false; 
        Singleton<ResourceManager>.Instance.LoadResourceAsync<UnityEngine.GameObject>(MARKER_PATH, 0, new System.Action<ResourceHolder, int>(callback_load_async_marker), ResourceManager.ResourceLocation.Auto);
    }

    /// <summary>
    /// If the resource is null, nothing is created and is_end_load_marker stays false; otherwise
    /// the marker is placed at (0, 0, 3050).
    /// </summary>
    private void callback_load_async_marker(ResourceHolder _load_object, int _kickback_id)
    {
        UnityEngine.GameObject _resource = ResourceHolder.GetResource<UnityEngine.GameObject>(_load_object);
        if(_resource == null)
        {
            return;
        }

        marker = UnityEngine.GameObject.Instantiate(_resource);
        marker.transform.position = new UnityEngine.Vector3(0f, 0f, 3050f);
        is_end_load_marker = true;
    }

    /// <summary>
    /// Only id 1 is mapped; any other id returns null.
    /// </summary>
    private static string[] get_text(int _id)
    {
        switch(_id)
        {
        case 1: return text_01;
        }
        return null;
    }
}
