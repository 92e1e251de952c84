/*
 * Tutorial checkpoints in declared order, with None at zero.
 */
using UnityEngine;

public enum TutorialPrefsCheckPoint
{
    None = 0,

    NextMissionBegin,   //次回任務フロー始まるタイミング

    NextEndStoryPart,  //次回任務API終わる時

    Finish,               //チュートリアル終わる時

}
