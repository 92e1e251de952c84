/// <summary>
/// 特殊文字変換器
/// </summary>
public class SpecialCharConverter
{
	/// <summary>
	/// This token is replaced with the current character's name in Convert.
	/// </summary>
	const string PLAYER_NAME = "<PlayerName>"; //置き換え文字列

	//---------------------------------------------------------
	//! 簡易置き換えリスト
	//---------------------------------------------------------
	static private ConvertParam[] a_symple_permutation = new ConvertParam[]{
		new ConvertParam( "<BR>",	"\n" ),
		new ConvertParam( "\\n",	"\n" ),
	};

	//-------------------------------------------------------
	/// <summary>
	/// 変換
	/// </summary>
	/// <returns>The convert.</returns>
	/// <param name="_source">Source.</param>
	public static string Convert( string _source )
	{
		//簡易変換
		foreach( var convert_param in a_symple_permutation ) {
			// Both the <BR> tag and a literal backslash-n sequence become real newlines, in list
			// order.
			_source = _source.Replace( convert_param.preConvert, convert_param.postConvert );
		}

		//名前変換
		if( _source.Contains( PLAYER_NAME ) ) {

			//プレイヤー名で置き換える
			if( null != SingletonMonoBehaviour<GameManager>.Instance.charaParam ) {
				// Without character parameters, the token is left in the text unchanged.
				_source = _source.Replace( PLAYER_NAME, SingletonMonoBehaviour<GameManager>.Instance.charaParam.Name );
			}
		}
		// A null source throws at the first Replace, before this return.
		return _source;
	}

	//--------------------------------------------------------
	// Private.
	//--------------------------------------------------------
	private class ConvertParam
	{
		/// <summary>
		/// Holds one search string and the text it is replaced with.
		/// </summary>
		public ConvertParam( string _pre, string _post )
		{
			preConvert = _pre;
			postConvert = _post;
		}

		public string preConvert{ get; private set; }
		public string postConvert{ get; private set; }
	}
}
