using UnityEngine;

using UnityEngine.UI;


/// <summary>
/// 自動でテキストをタイプするテキスト
/// </summary>
[RequireComponent( typeof( Text ) )]
public class AutoTypeText : MonoBehaviour {


	/// <summary>
	/// タイピング速度.
	/// </summary>
	public enum TypeSpeed {
		/// <summary>
		/// Declaration order is load-bearing: each value's int cast indexes a_type_speed, so a new
		/// speed must be appended here and in the delay table together.
		/// </summary>
		Normal		,
		Slow		,
		Fast		,
	}

	// タイピング速度
	private TypeSpeed type_speed;
	// 文字を表示する数
	private int char_num;
	// 待ち時間
	private float delay_time;
	// テキストコンポーネント
	private Text text_component;
	// 終わったかどうか
	private bool is_end;
	// 元のテキスト
	private string original_text = string.Empty;

	// 終わったかどうか
	public bool isEnd { get { return is_end; } }

	// タイピング速度ごとの1文字あたりの待ち時間
	private float[] a_type_speed = new float[]
	{
			0.033f	,	// TypeSpeed.Normal
			0.1f	,	// TypeSpeed.Slow
			0.01f	,	// TypeSpeed.Fast
	};

	// ============================================================ //
	// Unity Events

	/// <summary>
	/// 起動時.
	/// </summary>
	void Awake() {
		text_component = this.transform.GetComponent<Text>();
		if( null == text_component ) {
			return;
		}

		// 一旦表示しないようにしておく
		text_component.text	= string.Empty;
	}

	/// <summary>
	/// 更新.
	/// </summary>
	void Update() {
		if( null == text_component ) {
			return;
		}

		if( this.is_end ) {
			return;
		}

		delay_time+= Time.deltaTime;

		// One character per tick at most, so a frame longer than the delay still shows only one
		// more character; the leftover time is dropped when delay_time resets.
		if( delay_time >= a_type_speed[ (int)type_speed ] ) {
			++char_num;
			// char_num runs one past the length so the full string is shown for one delay before
			// is_end is set; an empty text ends on the first tick.
			if( char_num > original_text.Length ) {
				is_end	= true;
				return;
			}

			// テキストに反映
			text_component.text	= original_text.Substring( 0, char_num );

			// 時間留置
			delay_time	= 0f;
		}
	}
	// ============================================================ //
	// public methods


	/// <summary>
	/// テキスト設定.
	/// </summary>
	public void SetText( string _text, TypeSpeed _type_speed ) {
		// 表示している文字の数を初期化
		char_num		= 0;
		// Resetting here keeps time left over from the previous line from revealing the first
		// character early.
		delay_time		= 0f;

		// 終わったフラグを初期化
		is_end	= false;


		// テキストを設定
		original_text	= _text;

		// 喋る速度を設定
		type_speed	= _type_speed;

		// スペースに切り替えておく
		if( null == text_component ) {
			// Without a Text component only the state is reset and Update does nothing, so isEnd
			// never becomes true.
			return;
		}
		text_component.text	= string.Empty;
	}


	/// <summary>
	/// 全て表示させる
	/// </summary>
	public void SetToEnd() {
		if( null == text_component ) {
			return;
		}

		// 全部表示させる
		text_component.text	= original_text;

		// 終わってることに
		this.is_end	= true;
	}
}
