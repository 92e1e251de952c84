/*
 * Plays emotion motions on the player's puppeteer and keeps the active MotionData, whose presence
 * is the lock other motions check. SetReferences must run first; until it sets puppeteer,
 * PlayEmotion and RquestLoadEmotionResoures return without doing anything. Update is polled each
 * frame: once the current motion stops playing it moves a looping emotion from Start to Loop, and
 * otherwise clears the state and cross-fades to the default animation. For the own player,
 * PlayEmotion and RequestFinishLoopEmotion also reserve an action to be sent.
 */
using UnityEngine;

/// <summary>
/// エモーションのモーション再生. 再生中は他のモーションで上書きされないようにロックし、
/// ループするエモーションは開始・ループ・終了の順に進める.
/// </summary>
public class EmotionalActionManager : IEmotionalActionManager
{
    private const string RESOURCE_PATH = "Animation/Pc/";

    private PlayerController player_controller;
    private IPuppeteer puppeteer;
    private EmotionDataManager.MotionData current_motion;

    public EmotionalActionManager(PlayerController _player_controller)
    {
        player_controller = _player_controller;
    }

    public OperationUnitType OperationUnitType { get { return OperationUnitType.EmotionalActionManager; } }

    public bool IsPublic { get { return true; } }

    public void SetReferences()
    {
        puppeteer = player_controller.GetOperationUnit<IPuppeteer>(OperationUnitType.Puppeteer);
    }

    /// <summary>
    /// エモーション再生中は他のモーションをロックする.
    /// </summary>
    public bool isLockOtherMotion { get { return current_motion != null; } }

    /// <summary>
    /// true にすると次の Update でロックを解く.
    /// </summary>
    public bool isReleaseLock { get; set; }

    /// <summary>
    /// 最後に再生したエモーションの ID(行動送信に載せる).
    /// </summary>
    public int latestEmotionId { get; private set; }

    public void Update()
    {
        if (current_motion == null)
        {
            return;
        }
        // Reset here only clears the state; unlike a natural finish it does not cross-fade back to
        // the default animation.
        if (isReleaseLock)
        {
            Reset();
            return;
        }
        if (puppeteer == null || puppeteer.IsPlaying(current_motion.currentMotionId))
        {
            return;
        }

        // 開始が終わればループへ. ループは RequestFinishLoopEmotion まで続き、終了が終われば解放.
        if (current_motion.isLoop && current_motion.currentPart == EmotionDataManager.MotionData.MotionPart.Start)
        {
            current_motion.SetCurrentPart(EmotionDataManager.MotionData.MotionPart.Loop);
            puppeteer.PlayLoopAnimation(current_motion.currentMotionId, 1.0f);
            return;
        }
        // Every other finished part, such as a non-loop motion or the End part of a loop, ends the
        // emotion here.
        Reset();
        puppeteer.PlayDefaultAnimationCrossFade();
    }

    /// <summary>
    /// エモーションを再生する. 自プレイヤーなら他のプレイヤーへ行動を送る.
    /// </summary>
    public void PlayEmotion(int _emotion_id)
    {
        EmotionDataManager.MotionData motion = Singleton<EmotionDataManager>.Instance.GetMotionData(_emotion_id);
        if (motion == null || puppeteer == null)
        {
            return;
        }

        // The id is stored before the action is reserved, so the send carries this emotion.
        latestEmotionId = _emotion_id;
        current_motion = motion;
        isReleaseLock = false;
        puppeteer.PlayAnimation(current_motion.currentMotionId, 1.0f);

        if (player_controller.isOwnPlayer)
        {
            player_controller.ReserveSendPlayerAction(ActionControl.ACTIONS.EMOTION);
        }
    }

    /// <summary>
    /// ループ中のエモーションを終了モーションへ進める.
    /// </summary>
    public void RequestFinishLoopEmotion()
    {
        // Called during the Start part, this jumps straight to End and skips Loop. puppeteer needs
        // no check here because current_motion is only set after PlayEmotion has seen a non-null
        // puppeteer.
        if (current_motion == null || !current_motion.isLoop || current_motion.currentPart == EmotionDataManager.MotionData.MotionPart.End)
        {
            return;
        }

        current_motion.SetCurrentPart(EmotionDataManager.MotionData.MotionPart.End);
        puppeteer.PlayAnimation(current_motion.currentMotionId, 1.0f);

        if (player_controller.isOwnPlayer)
        {
            player_controller.ReserveSendPlayerAction(ActionControl.ACTIONS.EMOTION_LOOP_END);
        }
    }

    /// <summary>
    /// 性別に合ったエモーションのモーションを読み込む.
    /// </summary>
    public void RquestLoadEmotionResoures()
    {
        if (puppeteer == null)
        {
            return;
        }
        AnimationIDandNamesPair id_and_names = Singleton<EmotionDataManager>.Instance.GetAnimationIDsAndNames(player_controller.PlayerSexType);
        if (id_and_names == null)
        {
            return;
        }
        puppeteer.LoadAnimationResources(id_and_names.IDs, id_and_names.GetNamesPairs(), RESOURCE_PATH);
    }

    public void Reset()
    {
        current_motion = null;
        isReleaseLock = false;
    }
}
