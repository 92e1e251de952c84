/*
 * Scene-level menu holder that publishes itself through a static Instance in Awake, and creates
 * the tutorial overlay from a prefab under a set parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGenericMenu : MonoBehaviour
{
	[SerializeField] Transform transform_parent;
	[SerializeField] GameObject prefab_tutorial_grade_up;

	public static UIGenericMenu Instance;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public TutorialGradeUpRoot InstantiateTutorialGradeUp()
	{
		GameObject instance;
		instance = Instantiate ( prefab_tutorial_grade_up ) as GameObject;
		instance.transform.SetParent ( transform_parent );
		// Position and scale are reset after SetParent because SetParent keeps the world placement
		// by default.
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;

		return instance.GetComponent<TutorialGradeUpRoot> ();
	}
}
