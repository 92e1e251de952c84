/*
 * Shows floating damage and heal numbers from a fixed pool of 20 DamageText entries. Callers queue
 * DamageTextInfo through AddDamege. Each frame the manager releases up to five queued entries, and
 * after a full batch of five it waits one second before the next. A round-robin cursor places each
 * entry in the pool, preferring slots that are not showing the local player's numbers. A
 * DamageText counts its number up over about 0.07 s and holds it until 0.8 s after start. It then
 * hides and moves for 0.2 s before sleeping with type BLANK, which marks the slot free.
 */
using UnityEngine;
using System.Collections;
using DAMAGE_TYPE = DamageTextManager.DAMAGE_TYPE;

/// <summary>
/// ダメージ表示クラス、ユニット１体分
/// </summary>
public class DamageText
{
	private const int font_size_min = 14;
	private const int font_size_max = 28;
	/// <summary>
	/// Damage at which the font reaches its largest interpolated size.
	/// </summary>
	private const int max_size_damage = 1000;
	
	private const float time_in = 0.07f;
	private const float time_out = 0.24f;
	
	private const int num_damage_divide = 6;//分ける回数
	private const int damege_divide_start_num = 2;//分け始める番号（切りあげて何番目に加算するか）
	
	private const float stop_time = 0.8f;
	private const float delete_time = 0.2f;
	
	public DAMAGE_TYPE damageType{ get; private set; }
	
	/// <summary>
	/// Time per count-up step, 0.07*0.25 = 0.0175 s, so about four steps fit within time_in.
	/// </summary>
	private float time_damage_per_num{
		get{ return time_in * 0.25f; }
	}
	
	private enum State
	{
		Start,
		Stay,
		End,
		
		Sleep,
	}
	
	/// <summary>
	/// Sleep is the idle state; Use moves an entry to Start.
	/// </summary>
	private State state = State.Sleep;
	
	private FieldText field_text;
	private int original_damage;
	private int current_damage;
	private float min_y;
	private float max_y = 10f;
	private float current_time;
	
	/// <summary>
	/// Never assigned, so it stays 0 and the colour animation fades in from fully transparent.
	/// </summary>
	private byte min_alpha;
	/// <summary>
	/// The local player's numbers reach alpha 255; other players' numbers stop at 138.
	/// </summary>
	private byte max_alpha_mine = 255;
	private byte max_alpha_other = 138;
	
	private Color32 color_heal = new Color32(  10, 166, 107, 255  );
	private Color32 color_bad = new Color32(  90, 115, 145, 255  );
	private Color32 color_normal = new Color32(  255, 255, 255, 255  );
	private Color32 color_good = new Color32( 255, 102, 40, 255 );
	
	/// <summary>
	/// Gradient tints passed to SetEffect, chosen by damage type in the same way as the colours
	/// above.
	/// </summary>
	private Color32 g_color_heal = new Color32( 122, 255, 137, 255 );
	private Color32 g_color_bad = new Color32(  90, 115, 145, 255  );
	private Color32 g_color_normal = new Color32(  255, 255, 255, 255  );
	private Color32 g_color_good = new Color32( 255, 204, 40, 255 );
	
	private Color32 color_outline = new Color32(  0, 0, 0, 122  );
	
	/// <summary>
	/// Creates the entry's text once, empty and at minimum size; if creation returns null, every
	/// later call on this entry does nothing.
	/// </summary>
	public void Initialize()
	{
		damageType = DAMAGE_TYPE.BLANK;
		
		ParamFieldText parameter = new ParamFieldText();
		parameter.SetAnimationTime( 0, 0 );
		parameter.SetScaleAnimation( 0, 0 );
		parameter.SetColorAnimation( Color.clear, Color.white );
		
		parameter.SetParameter( string.Empty, 0, DamageText.font_size_min );
		
		field_text = SingletonDeletableMonoBehaviour<FieldTextManager>.Instance.CreateText(parameter, FieldText.TextType.Manual, FieldTextManager.ViewPriority.Damage);
		if(null != field_text){
			field_text.SetEffect(Color.white, color_outline);
		}
	}
	
	public void Use( Vector3 _position, int _damage, DAMAGE_TYPE _dt )
	{
		if( null == field_text ) { return; }
		
		field_text.UpdateTargetPosition( _position );
		// Starts the text at 0 so the count-up in Update begins from a small number.
		set_damage(0);

		field_text.SetScaleAnimation( 1, 1 );//スケールアニメーション
		
		Color32 color = get_color( _dt );
		byte alpha_max = get_max_alpha( _dt );
		field_text.SetColorAnimation( new Color32( color.r, color.g, color.b, min_alpha ),
		                             new Color32( color.r, color.g, color.b, alpha_max ) );//色のアニメーション
		
		field_text.SetEffect((Color)get_gradation_color(_dt), color_outline);
		
		field_text.SetAnimationTime( DamageText.time_in, DamageText.time_out );//アニメーション時間
		
		original_damage = _damage;
		
		field_text.ShowFront();
		field_text.ManualVisible( true );

		// 切り替え時にアニメーションを強制終了.
		field_text.AnimationEnd();
		
		// The timer restarts at Use, so stop_time and delete_time below are measured from this
		// moment.
		current_damage = 0;
		current_time = 0;
		// A non-BLANK type marks the slot busy for the manager's search until Update sets it back
		// to BLANK.
		damageType = _dt;
		
		state = State.Start;
	}
	
	//同じ色の表現の仕方から、テキストの色に変更
	private Color32 get_color( DAMAGE_TYPE _dt )
	{
		switch( _dt )
		{
		case DAMAGE_TYPE.RECOVERY_MINE :
		case DAMAGE_TYPE.RECOVERY_OTHER :
			return color_heal;
		case DAMAGE_TYPE.HIGH_MINE :
		case DAMAGE_TYPE.HIGH_OTHER :
			return color_good;
		case DAMAGE_TYPE.NORMAL_MINE :
		case DAMAGE_TYPE.NORMAL_OTHER :
			return color_normal;
		case DAMAGE_TYPE.LOW_MINE :
		case DAMAGE_TYPE.LOW_OTHER :
			return color_bad;
		}
		
		return color_normal;
	}
	
	//グラデーション用
	//同じ色の表現の仕方から、テキストの色に変更
	private Color32 get_gradation_color( DAMAGE_TYPE _dt )
	{
		switch( _dt )
		{
		case DAMAGE_TYPE.RECOVERY_MINE :
		case DAMAGE_TYPE.RECOVERY_OTHER :
			return g_color_heal;
		case DAMAGE_TYPE.HIGH_MINE :
		case DAMAGE_TYPE.HIGH_OTHER :
			return g_color_good;
		case DAMAGE_TYPE.NORMAL_MINE :
		case DAMAGE_TYPE.NORMAL_OTHER :
			return g_color_normal;
		case DAMAGE_TYPE.LOW_MINE :
		case DAMAGE_TYPE.LOW_OTHER :
			return g_color_bad;
		}
		
		return g_color_normal;
	}
	
	private byte get_max_alpha( DAMAGE_TYPE _dt )
	{
		switch( _dt )
		{
		case DAMAGE_TYPE.RECOVERY_MINE :
		case DAMAGE_TYPE.HIGH_MINE :
		case DAMAGE_TYPE.NORMAL_MINE :
		case DAMAGE_TYPE.LOW_MINE :
			return max_alpha_mine;
		case DAMAGE_TYPE.RECOVERY_OTHER :
		case DAMAGE_TYPE.HIGH_OTHER :
		case DAMAGE_TYPE.NORMAL_OTHER :
		case DAMAGE_TYPE.LOW_OTHER :
			return max_alpha_other;
		}
		
		// BLANK or any unlisted type gets alpha 0.
		return 0;
	}
	
	public void Update()
	{
		if( null == field_text ) { return; }
		
		switch( state )
		{
		case State.Start :
			// After time_in the final value is set and the state moves to Stay; the step code
			// below still runs once in this same frame.
			if( current_time >= time_in )
			{
				set_damage( original_damage );
				
				state = State.Stay;
			}
			
			// Count-up example for 100 damage: step 0 shows ceil(100/6*2)=34, step 1 shows 50,
			// step 2 shows 67 and step 3 shows 84. From step 4 on, 4+2 reaches 6, so the full 100
			// is shown.
			int step = (int)(current_time / time_damage_per_num);
			int result = 0;
			if( step + damege_divide_start_num >= num_damage_divide )
			{
				result = original_damage;
			}
			else
			{
				float result_f = (original_damage / (float)num_damage_divide) * (step + damege_divide_start_num);
				result = Mathf.CeilToInt( result_f );//繰り上げ
			}
			
			// The text is rebuilt only when the shown number changes.
			if( current_damage != result )
			{
				set_damage( result );
				current_damage = result;
			}
			
			break;
		case State.Stay :
			// current_time is not reset when Stay begins, so the text hides 0.8 s after Use, not
			// 0.8 s after the count-up ends.
			if( current_time >= stop_time )
			{
				field_text.ManualVisible( false );
				state = State.End;
			}
			break;
		case State.End :
			
			// Once stop_time + delete_time (1.0 s) has passed, the entry sleeps with type BLANK,
			// which frees it for reuse.
			if( current_time >= stop_time + delete_time )
			{
				current_time = 0;
				
				damageType = DAMAGE_TYPE.BLANK;
				
				state = State.Sleep;
			}
			
			// Moves the text linearly from min_y to max_y over the delete_time window that follows
			// stop_time.
			float y = Interpolator.Interpolation( min_y, max_y, current_time - stop_time, delete_time, InterpolationType.Linear );
			
			field_text.SetLocalPosition( new Vector2( 0f, y ) );
			break;
			
		case State.Sleep :
			break;
		}
		
		// The timer also advances in Sleep; Use resets it.
		current_time += Time.deltaTime;
	}
	
	private void set_damage(int _damage)
	{
		if( null == field_text ) { return; }
		// The sinusoidal size from the damage/max_size_damage ratio is floored, and font_size_min
		// is then added on top.
		float font_f = Interpolator.Interpolation( font_size_min, font_size_max, _damage, max_size_damage, InterpolationType.Sinusoidal );
		field_text.SetText( _damage.ToString() , Mathf.FloorToInt( font_f ) + font_size_min);
	}
}

/// <summary>
/// ダメージ表示を管理するクラス
/// ダメージがたくさん出現することの対策として、表示限界を設け
/// 限界を超えた場合はキューイングする
/// </summary>
public class DamageTextManager : SingletonDeletableMonoBehaviour<DamageTextManager>
{
	public enum DAMAGE_TYPE
	{
		RECOVERY_MINE,
		RECOVERY_OTHER,
		HIGH_MINE,
		HIGH_OTHER,
		NORMAL_MINE,
		NORMAL_OTHER,
		LOW_MINE,
		LOW_OTHER,
		BLANK,
	}
	
	public class DamageTextInfo
	{
		public DAMAGE_TYPE type{ get; private set; }
		public int value{ get; private set; }
		public Vector3 position{ get; private set; }
		
		public DamageTextInfo( DAMAGE_TYPE _type, int _value, Vector3 _position )
		{
			type = _type;
			value = _value;
			position = new Vector3( _position.x, _position.y, _position.z );
		}
	}
	
	private const float INTERVAL_ADD_DAMAGE_TEXTS = 1f;//ダメージテキストを追加する間隔			(単位：秒)
	private const int MAXIMUM_QUEUED_INFO = 30;//						(単位：件/1秒)：可変情報キューの上限(30件/1秒*1秒=30件)
	private const int MAXIMUM_DAMAGE_TEXTS_ADD = 5;//追加するダメージテキストの上限	(単位：件/1秒)：ダメージテキストの追加上限数(5件/1秒*1秒=5件)
	private const int MAXIMUM_DAMAGE_TEXTS = 20;//							(単位：件)：プールするダメージテキスト数
	private const int ERROR_MAXIMUM_QUEUED = -1;//ダメージテキスト上限による要求エラー
	
	/// <summary>
	/// Seconds to wait before the next batch leaves the queue; zero lets a batch run this frame.
	/// </summary>
	private float timer_interval_add_damage_texts = 0.0f;
	
	/// <summary>
	/// Non-generic Queue, so each entry is cast back to DamageTextInfo when it is dequeued.
	/// </summary>
	private Queue queued_info;	// キューイングされている可変情報のデータ(複数)
	
	private DamageText[] damage_texts;
	/// <summary>
	/// Round-robin cursor: the slot after the one used last, where the next free-slot search
	/// begins.
	/// </summary>
	private int index_damage_texts = 0;
	
	private void Awake()
	{
		SetParent("FieldTextManager");
		queued_info = new Queue();
	}
	
	void Start()
	{
		// 表示限界数分、ダメージテキストを生成・初期化
		damage_texts = new DamageText[MAXIMUM_DAMAGE_TEXTS];
		// Each pooled entry creates its text once here; after that, entries are reused through Use
		// rather than recreated.
		for (int i = 0; i < damage_texts.Length; i++)
		{
			damage_texts[i] = new DamageText();
			damage_texts[i].Initialize();
		}
	}
	
	private void Update()
	{
		// 可変情報キューに溜まっている可変情報を表示
		timer_interval_add_damage_texts -= Time.deltaTime;
		if (timer_interval_add_damage_texts < 0.0f)
		{
			timer_interval_add_damage_texts = 0.0f;
		}
		// Example with 12 queued: one frame shows 5 and starts the 1 s wait, and the next 5 follow
		// a second later. The last 2 then show without starting a wait, so any newly queued entry
		// goes out on the following frame.
		if (timer_interval_add_damage_texts == 0.0f && queued_info != null)
		{
			int addedDamageTextCount;// 今回追加されたダメージテキストの数
			for (addedDamageTextCount = 0; queued_info.Count > 0 && addedDamageTextCount < MAXIMUM_DAMAGE_TEXTS_ADD; addedDamageTextCount++)
			{
				add_damege((DamageTextInfo)queued_info.Dequeue());
			}
			if (addedDamageTextCount == MAXIMUM_DAMAGE_TEXTS_ADD)// ダメージテキストの追加数上限に達した
			{
				timer_interval_add_damage_texts = INTERVAL_ADD_DAMAGE_TEXTS;
			}
		}
		
		foreach (DamageText dt in damage_texts)
		{
			dt.Update();
		}
	}
	
	public void AddDamege( DamageTextInfo _damage_text_info )
	{
		//Otherはキューの上限を超えた場合は破棄する
		if( !is_mine_damege( _damage_text_info.type ) && queued_info.Count >= MAXIMUM_QUEUED_INFO ) { return;}
		queued_info.Enqueue(_damage_text_info);
	}
	
	private void add_damege( DamageTextInfo _damage_text_info )
	{
		int index = search_index( _damage_text_info );
		
		//空きがない場合のOtherは表示しない
		if(index == ERROR_MAXIMUM_QUEUED)
		{
			return;
		}
		
		damage_texts[ index ].Use( _damage_text_info.position, _damage_text_info.value, _damage_text_info.type );
		
		// The cursor moves past the slot just used and wraps to 0 after the last slot.
		index_damage_texts = index + 1;
		if( index_damage_texts >= damage_texts.Length )
		{
			index_damage_texts = 0;
		}
	}
	
	private int search_index( DamageTextInfo _damage_text_info )
	{
		bool is_loop = true;
		int offset = index_damage_texts;
		
		// is_loop forces the first pass even though offset starts equal to the cursor; the loop
		// then stops after visiting every slot once.
		while( is_loop || offset != index_damage_texts )//searchを行うと繰り返しが発生するので繰り返しを行わないため
		{
			is_loop = false;
			
			DAMAGE_TYPE dt = damage_texts[ offset ].damageType;
			// Any slot not showing own damage qualifies, including BLANK slots and slots still
			// showing another player's number, which is overwritten.
			if( !is_mine_damege( dt ) ) return offset;//otherが見つけたら
			
			++offset;
			if( offset >= damage_texts.Length )
			{
				offset = 0;
			}
		}
		
		// When all 20 slots show own damage, own damage overwrites the slot at the cursor, while
		// another player's number gets the error value and is not shown.
		if( is_mine_damege( _damage_text_info.type ) ) return index_damage_texts;
		
		return ERROR_MAXIMUM_QUEUED;
	}
	
	private bool is_mine_damege( DAMAGE_TYPE _type )
	{
		switch( _type )
		{
		case DAMAGE_TYPE.RECOVERY_MINE :
		case DAMAGE_TYPE.HIGH_MINE :
		case DAMAGE_TYPE.NORMAL_MINE :
		case DAMAGE_TYPE.LOW_MINE :
			return true;
		}
		
		return false;
	}
}
