/*
 * Requests each named font from the Font/ resources folder through ResourceManager's async loader,
 * and serves fonts by FontType once every load callback has come back.
 */
using UnityEngine;


public class FontManager : IReadyCheckable {

	public bool isReady {
		get {
			// load_count also counts failed loads, so readiness means all requests answered, and
			// GetFont can still return null.
			return load_count >= (int)FontType.Max;
		}
	}


	private const string path_font_folder = "Font/";
	
	private string[] a_font_name = { "DotGot_p", "ChiaroStd-B-Custom" };
	private Font[] a_font = new Font[(int)FontType.Max];
	private int load_count = 0;

	// フォントタイプ.
	public enum FontType {

		DotGot,
		Chiaro,
		Max
	}



	public void Init() {

		if( isReady ) return;

		// 全フォント読み込み.
		load_all_font_async();
	}

	public Font GetFont( FontType _type ) {

		if( !isReady ) return null;

		int _index = (int)_type;
		if( _index < 0 || _index >= (int)FontType.Max ) return null;

		return a_font[(int)_type];
	}

	// 全フォント読み込み.
	private void load_all_font_async() {

		load_count = 0;

		// 全てのフォントを調べる.
		for( int i = 0; i < a_font.Length; i++ ) {

			Singleton<ResourceManager>.Instance.LoadResourceFromResourcesAsync<Font>( path_font_folder + a_font_name[i], i, on_callback_load );

		}
	}

	// ロードコールバック.
	private void on_callback_load( ResourceHolder _load_object, int _kickback_id ) {

		load_count++;

		Font _load_font = _load_object.GetResource<Font>();
		if( null == _load_font ) {
			return;
		}

		if( _kickback_id >= (int)FontType.Max ) {
			return;
		}

		// kickback_id is the loop index passed in load_all_font_async, so each font lands in its
		// FontType slot.
		a_font[_kickback_id] = _load_font;
	}

}
