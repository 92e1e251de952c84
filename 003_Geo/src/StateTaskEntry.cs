/*
 * Plays an enemy's entry: on construction it starts a size-specific birth effect and hides the
 * enemy, and Run shows the enemy again and finishes once the task has run for a third of a second.
 * If the task ends before that, OnFinishTask makes the enemy visible so it is not left hidden.
 */
using Geo;
using Geo.Common.Enemy;
using UnityEngine;

/** 登場演出用のタスク プラグイン用.  */
public class StateTaskEntry : EnemyStateTask {

    private const float SHOW_TIME = 1f / 3f;
    private bool is_finish_scaling;

    public StateTaskEntry(EnemyStateHandler _handler, EnemyStateParam _param)
        : base(_handler, _param) {
        play_born_effect();//出現エフェクト

        is_finish_scaling = false;
        set_visible(false);
    }

    /** 登場エフェクト再生.  */
    private void play_born_effect() {
        string effect_name = null;

        switch(enemyID.size) {
            case Geo.Common.Enemy.EnemySize.Small: effect_name = "ef_c_enemyborn_s"; break;
            case Geo.Common.Enemy.EnemySize.Middle: effect_name = "ef_c_enemyborn_m"; break;
            case Geo.Common.Enemy.EnemySize.Large: effect_name = "ef_c_enemyborn_L"; break;
            case Geo.Common.Enemy.EnemySize.Huge: effect_name = "ef_c_enemyborn_LL"; break;
            // Unknown sizes play no effect, but the enemy is still hidden and later shown.
            default: return;
        }

        int entry_effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(effect_name, null, enemyCurrentPosition);
        SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(entry_effect_id);
    }

    public override void Run() {
        if(SHOW_TIME <= taskTime) {
            set_visible(true);

            is_finish_scaling = true;
            //タスク終了
            IsFinish = true;
        }
    }

    public override void OnFinishTask() {
        if(IsFinish) {
            return;
        }

        if(!is_finish_scaling) {
            set_visible(true);// 表示されるようにする
            is_finish_scaling = true;
        }
    }
}
