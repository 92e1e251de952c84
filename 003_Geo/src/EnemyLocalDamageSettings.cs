/*
 * Stores the hit count and vanish delay for locally applied damage, starting at 3 hits and 2.5
 * seconds. A vanish time of -1 is a special value meaning the enemy stays until it is eaten.
 * Setters ignore values that are not positive, so an invalid value keeps the previous setting.
 */
using UnityEngine;

/*
 * ローカルダメージのディレイ設定
 */
public class EnemyLocalDamageSettings
{
    public const int DEFAULT_HP_COUNT = 3;
    public const float DEFAULT_VANISH_TIME = 2.5f;
    public const float WAIT_EATEN_VANISH_TIME = -1.0f;

    private int hp_count = DEFAULT_HP_COUNT;
    private float vanish_time_sec = DEFAULT_VANISH_TIME;

    public EnemyLocalDamageSettings()
    {

    }

    public void GetValues( out int _out_hp_count, out float _out_vanish_time )
    {
        _out_hp_count = this.hp_count;
        _out_vanish_time = this.vanish_time_sec;
    }

    public bool isWaitEatenVanish
    {
        get
        {
            // Exact float comparison works here because the special value is only ever assigned
            // from the same constant.
            if(WAIT_EATEN_VANISH_TIME == this.vanish_time_sec )
            {
                return true;
            }
            return false;
        }
    }

    public void SetHPCountAndWaitToVanishUntilEaten( int _hp_count)
    {
        if(0 < _hp_count )
        {
            this.hp_count = _hp_count;
        }
        this.vanish_time_sec = WAIT_EATEN_VANISH_TIME;
    }

    /// <summary>
    /// Neither parameter can set the -1 special value, because non-positive times are ignored. A
    /// positive time does replace an earlier wait-until-eaten setting.
    /// </summary>
    public void SetHPCountVainishTime( int _hp_count, float _vanish_time_sec )
    {
        if (0 < _hp_count)
        {
            this.hp_count = _hp_count;
        }
        if( 0.0f < _vanish_time_sec )
        {
            this.vanish_time_sec = _vanish_time_sec;
        }
    }
}
