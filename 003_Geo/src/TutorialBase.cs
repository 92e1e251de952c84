using System.Collections.Generic;

/// <summary>
/// Base for a scripted tutorial. Subclasses supply navigation group ids, whose voice lines are
/// loaded, polled and unloaded here, and override only the input and game events they react to.
/// </summary>
public abstract class TutorialBase
{
	private int[] voice_ids;

	public abstract void Update();

	public abstract void OnFinalizeTutorial();

	protected abstract int[] GetNavigationGroupId();

	protected void EndTutorial()
	{
		SingletonMonoBehaviour<TutorialManager>.Instance.EndTutorial();
	}

	/// <summary>
	/// Returns true for scene changes that should end the tutorial: Title and Briefing by default.
	/// </summary>
	public virtual bool IsEndTutorialSceneChange(Scenes _change_next_scene)
	{
		switch (_change_next_scene)
		{
		case Scenes.Title:
		case Scenes.Briefing:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Appends the navigation voice ids to any ids already added through AddVoiceIds, then loads
	/// each one. Calling it twice adds the same ids again.
	/// </summary>
	protected void LoadVoice()
	{
		AddVoiceIds(create_array_voice_ids());
		if (voice_ids == null || voice_ids.Length == 0)
		{
			return;
		}
		int[] array = voice_ids;
		foreach (int num in array)
		{
			// The same id is passed as both arguments, so the unload and the load-end checks must
			// also pass it twice.
			SingletonMonoBehaviour<SoundManager>.Instance.Load2dVoice(num, num);
		}
	}

	/// <summary>
	/// True when there is nothing to load. It loops over every id instead of returning early, but
	/// the result is the same.
	/// </summary>
	protected bool IsEndLoadVoice()
	{
		if (voice_ids == null || voice_ids.Length == 0)
		{
			return true;
		}
		bool result = true;
		int[] array = voice_ids;
		foreach (int num in array)
		{
			if (!SingletonMonoBehaviour<SoundManager>.Instance.IsLoadEnd2dVoice(num, num))
			{
				result = false;
			}
		}
		return result;
	}

	protected void UnloadVoice()
	{
		if (voice_ids == null || voice_ids.Length == 0)
		{
			return;
		}
		int[] array = voice_ids;
		foreach (int num in array)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Unload2dVoice(num, num);
		}
	}

	/// <summary>
	/// Returns null when the subclass has no groups. Lines with voice_id 0 have no voice and are
	/// skipped. Duplicate ids across lines are kept.
	/// </summary>
	private int[] create_array_voice_ids()
	{
		int[] navigation_group_Id = GetNavigationGroupId();
		if (navigation_group_Id == null)
		{
			return null;
		}
		List<int> list = new List<int>();
		foreach (int id in navigation_group_Id)
		{
			NavigationText[] navigationTexts = Singleton<TextDataManager>.Instance.GetNavigationTexts(id);
			if (navigationTexts == null)
			{
				continue;
			}
			NavigationText[] array = navigationTexts;
			foreach (NavigationText navigationText in array)
			{
				if (navigationText.voice_id != 0)
				{
					list.Add(navigationText.voice_id);
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Concatenates into a new array without removing duplicates. Null on either side counts as
	/// empty.
	/// </summary>
	public void AddVoiceIds(int[] _add_voice_ids)
	{
		List<int> list = new List<int>();
		if (voice_ids != null)
		{
			int[] array = voice_ids;
			foreach (int item in array)
			{
				list.Add(item);
			}
		}
		if (_add_voice_ids != null)
		{
			int[] array2 = _add_voice_ids;
			foreach (int item2 in array2)
			{
				list.Add(item2);
			}
		}
		voice_ids = list.ToArray();
	}

	public virtual void OnActionComboA()
	{
	}

	public virtual void OnActionComboB()
	{
	}

	public virtual void OnActionComboEat()
	{
	}

	public virtual void OnActionJump()
	{
	}

	public virtual void OnActionAim()
	{
	}

	public virtual void OnActionChangeArms()
	{
	}

	public virtual void OnActionShotNormal()
	{
	}

	public virtual void OnActionChargeFinish()
	{
	}

	public virtual void OnEnemyDead(int _enemy_pop_group_id)
	{
	}

	public virtual void OnEnemyExit(int _enemy_pop_group_id)
	{
	}

	public virtual void OnEventId(int _event_id)
	{
	}

	public virtual void OnChangeSkillPanels()
	{
	}
}
