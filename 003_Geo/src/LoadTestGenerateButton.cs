/*
 * A spawn button: SetParameter gives it a prefab and the player's transform. Each click places a
 * new copy of the prefab at the player's position and then calls the count-up callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadTestGenerateButton : MonoBehaviour {
	public delegate void EventCountUp();

	[SerializeField]
	private Text label = null;

	private GameObject prefab = null;
	private Transform player_transform = null;

	private EventCountUp event_count_up = null;

	public void SetParameter(Transform _player_transform, GameObject _prefab,EventCountUp _event_count_up)
	{
		player_transform = _player_transform;
		prefab = _prefab;
		label.text = _prefab.name;
		event_count_up = _event_count_up;
	}

	public void OnButtonClick()
	{
		// Clicks made before SetParameter do nothing.
		if (null == prefab) {
			return;
		}
		if (null == player_transform) {
			return;
		}
		GameObject generated_object = Instantiate (prefab);
		generated_object.transform.position = player_transform.position;
	
		event_count_up ();
	}
}
