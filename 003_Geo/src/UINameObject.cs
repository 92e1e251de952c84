/*
 * A reusable list entry. SetData stores the data index, player id and name, and shows the name;
 * TellNameSelector reads the id and name back.
 */
using UnityEngine;

public class UINameObject : MonoBehaviour, ISelectorData {
	[SerializeField] UnityEngine.UI.Text name_text;

	public string Name { get; private set; }
	public int dataId { get; private set; }
	public int selectorIndex { get; private set; }

	public void SetData(int _data_index, int _data_id, string _name) {
		selectorIndex = _data_index;
		dataId = _data_id;
		Name = _name;
		name_text.text = _name;
	}
}
