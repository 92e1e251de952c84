/*
 * Holds the tutorial rules for mission select. The tutorial is active only at the Missions
 * checkpoint, where it allows only chapter 1 and mission 101. Outside the tutorial both checks
 * allow everything.
 */
using Geo.Common;
using System.Collections.Generic;

public class TutorialMissionSelect
{
    public static readonly int[] EnableChapters = new int[] { 1 };
    public static readonly int[] EnableMissions = new int[] { 101 };
    public const GameParameter.TutorialCheckPoint EnableType = GameParameter.TutorialCheckPoint.Missions;
    public const GameParameter.TutorialCheckPoint SaveType = GameParameter.TutorialCheckPoint.SelectedStoryMenu;

    public bool isEnableTutorial { get; private set; }

    private HashSet<int> enable_chapters;

    private HashSet<int> enable_missions;

    public TutorialMissionSelect(GameParameter.TutorialCheckPoint _current_check_point)
    {
        // The flag is fixed at construction and never changes afterwards.
        isEnableTutorial = GameParameter.TutorialCheckPoint.Missions == _current_check_point;

        if (!isEnableTutorial)
        {
            return;
        }

        // The sets are built only in tutorial mode; the check methods return before reading them
        // otherwise.
        enable_chapters = new HashSet<int>(EnableChapters);

        enable_missions = new HashSet<int>(EnableMissions);
    }

    public bool IsEnableChapter(int _chapter_number)
    {
        if (!isEnableTutorial)
        {
            return true;
        }

        // During the tutorial, only the chapter numbers listed in EnableChapters pass.
        return enable_chapters.Contains(_chapter_number);
    }

    public bool IsEnableMission(int _mission_id)
    {
        if (!isEnableTutorial)
        {
            return true;
        }

        return enable_missions.Contains(_mission_id);
    }

    public void OnSuccessMissionOrder()
    {
        if (!isEnableTutorial)
        {
            return;
        }
        // Outside the tutorial this returns before sending. Otherwise it records the
        // SelectedStoryMenu checkpoint.
        Singleton<TutorialCheckPointComm>.Instance.SendWithSavePrefs(SaveType);
    }
}
