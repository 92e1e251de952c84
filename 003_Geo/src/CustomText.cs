/*
 * Text component whose text setter passes the value to the base setter, then calls an update hook
 * whose body is empty.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/CustomText")]
public class CustomText : UnityEngine.UI.Text {

	public CustomText() {}

	protected override void Awake() {

		base.Awake();
	}

	public override string text {

		set {
			
			// アップデートを通す.
			base.text = value;

			// テキストを更新する.
			on_update_text();
		}

		get {
			
			return base.text;
		}
	}

	private void on_update_text() {
	}

}
