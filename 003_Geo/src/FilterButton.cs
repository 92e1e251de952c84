/*
 * Wraps one filter toggle button. isEnable holds the on/off state, and Update copies it into the
 * Animator's Enable bool whenever the two differ.
 */
using UnityEngine;


public class FilterButton {
	public GameObject gameObj;
	public bool isEnable;

	private const string str_anim_enable = "Enable";

	private Animator anim;
	private int anim_hash_id;

	public FilterButton(string _str_pass, bool _is_enable) {
		gameObj = UIManager.FindChildObject(_str_pass);
		SingletonMonoBehaviour<UIManager>.Instance.AddButton(gameObj);
		if(null == gameObj) { return; }

		anim = gameObj.GetComponent<Animator>();
		anim_hash_id = Animator.StringToHash(str_anim_enable);

		isEnable = _is_enable;
		anim.SetBool(anim_hash_id, isEnable);
	}


	public void Update() {
		if(anim.GetBool(anim_hash_id) != isEnable) {
			anim.SetBool(anim_hash_id, isEnable);
		}
	}

	public void ChangeEnable() {
		// After the flag is flipped, MergeText is called on ChatTextManager; the animator catches
		// up on the next Update.
		isEnable = !isEnable;
		SingletonMonoBehaviour<ChatTextManager>.Instance.MergeText();
	}

}
