/*
 * Singleton that creates the tutorial overlay through UIGenericMenu in Start, wraps it in a
 * controller, ticks that controller every frame and forwards open and close requests to it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGenericMenuManager : SingletonMonoBehaviour<UIGenericMenuManager>
{
	// UI
	TutorialGradeUpController tutorial_grade_up_controller;

	void Awake ()
	{
		SetParent ( "UIManager" );
	}

	void Start ()
	{
		// Relies on UIGenericMenu's Awake having already set Instance. Open and Close throw if
		// they are called before this Start has run.
		UIGenericMenu instance = UIGenericMenu.Instance;

		TutorialGradeUpRoot tutorial_grade_up_root = instance.InstantiateTutorialGradeUp ();
		tutorial_grade_up_controller = new TutorialGradeUpController ( tutorial_grade_up_root );
	}

	void Update ()
	{
		if ( tutorial_grade_up_controller != null )
		{
			tutorial_grade_up_controller.Update ();
		}
	}

	public void OpenTutorialGradeUp ()
	{
		tutorial_grade_up_controller.Open ();
	}

	public void CloseTutorialGradeUp ()
	{
		tutorial_grade_up_controller.Close ();
	}
}
