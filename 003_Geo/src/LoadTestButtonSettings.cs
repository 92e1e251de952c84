/*
 * Builds a debug panel of spawn buttons, one for each prefab in GenerateList, and shows how many
 * objects have been spawned. Each button receives the player transform, its prefab and
 * event_generate_count_up, so every spawn raises the count shown in text_generate_count. A click
 * in the top-left corner of the screen shows or hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadTestButtonSettings : MonoBehaviour {
	[SerializeField]
	private Transform player_transforn = null;
	[SerializeField]
	private Transform button_parent = null;
	[SerializeField]
	private GameObject button_base = null;
	[SerializeField]
	private Text text_generate_count = null;
	[SerializeField]
	private GameObject[] GenerateList = null;

	private Vector2 screen_size = Vector2.zero;
	private int generate_count = 0;

	private void Awake()
	{
		// Without a parent or a button template, the component removes itself.
		if (null == button_parent || null == button_base) {
			Destroy (this);
			return;
		}
		// Screen size is read only once, so later resolution changes don't move the toggle area.
		screen_size = new Vector2 (Screen.width,Screen.height);
	}

	private void Start()
	{
		for(int i = 0;i < GenerateList.Length;i++){
			GameObject button = Instantiate (button_base);
			button.transform.SetParent (button_parent,false);
			LoadTestGenerateButton generate_button = button.GetComponent<LoadTestGenerateButton> ();
			generate_button.SetParameter (player_transforn,GenerateList [i],new LoadTestGenerateButton.EventCountUp(event_generate_count_up));
		}
		// The panel starts hidden.
		button_parent.gameObject.SetActive (false);
		generate_count = 0;
		text_generate_count.text = generate_count.ToString();
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown (0)) {
			// Mouse y counts up from the bottom of the screen, so this is the top-left area: on
			// 1920x1080, x below 576 and y above 756.
			if (screen_size.x * 0.3f > Input.mousePosition.x) {
				if (screen_size.y * 0.7f < Input.mousePosition.y) {
					bool active_state = button_parent.gameObject.activeSelf;
					button_parent.gameObject.SetActive (!active_state);
				}
			}
		}
	}

	private void event_generate_count_up()
	{
		generate_count++;
		text_generate_count.text = generate_count.ToString ();
	}
}
