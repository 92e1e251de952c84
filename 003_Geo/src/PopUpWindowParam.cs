using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ポップアップウィンドウに渡すパラメータ
/// あ行から順に入ってくるのを保証して
/// </summary>
public class PopUpWindowParam
{

	/// <summary>
	/// Each popup carries three independently cycling numbers, indexes 0 to 2.
	/// </summary>
	private const int MAX_INDEX = 3;
	private const int MIN_NUM = 1;

	private int[] a_num = new int[ MAX_INDEX ];							//あ行の番号
	private int[] a_num_max = new int[ MAX_INDEX ];						//あ行の最大値
	private string[] a_str_text = new string[ MAX_INDEX ];				//あ行の名前
	private PlayerColorCategory[] a_color_elem = new PlayerColorCategory[ MAX_INDEX ];	//あ行が変更した、色情報の要素


	public PopUpWindowParam( int _max_0, int _max_1, int _max_2 )
	{
		a_num_max[ 0 ] = _max_0;
		a_num_max[ 1 ] = _max_1;
		a_num_max[ 2 ] = _max_2;

		// Every number starts at 1 and no colour category is set.
		for( int i = 0; i < MAX_INDEX; i++ )
		{
			a_num[ i ] = MIN_NUM;
			a_color_elem[ i ] = PlayerColorCategory.INVALID;
		}
	}
	/// <summary>
	/// あ行の名前設定
	/// </summary>
	/// <param name="_index">Index.</param>
	/// <param name="_str">Str.</param>
	public void SetTextName( int _index, string _str )
	{
		// An index outside 0 to 2 is silently ignored. Getters return empty, INVALID or 1 in that
		// case.
		if( ! array_check( _index ) ) {
			return;
		}

		a_str_text[ _index ] = _str;
	}

	/// <summary>
	/// あ行名前を取得
	/// </summary>
	/// <returns>The text name.</returns>
	/// <param name="_index">Index.</param>
	public string GetTextName( int _index )
	{
		if( ! array_check( _index ) ) {
			return string.Empty;
		}

		return a_str_text[ _index ];
	}

	/// <summary>
	/// あ行が変更した、色情報の要素をセット
	/// </summary>
	/// <param name="_index">Index.</param>
	/// <param name="_elem">Elem.</param>
	public void SetColorElem( int _index, PlayerColorCategory _elem )
	{
		if( !array_check( _index ) ) {
			return;
		}

		a_color_elem[_index] = _elem;
	}

	/// <summary>
	/// あ行が変更した、色情報の要素を取得
	/// </summary>
	/// <param name="_index">Index.</param>
	public PlayerColorCategory GetColorElem( int _index )
	{
		if( !array_check( _index ) ) {
			return PlayerColorCategory.INVALID;
		}

		return a_color_elem[_index];
	}


	/// <summary>
	/// あ行の番号設定
	/// </summary>
	/// <param name="_index">Index.</param>
	/// <param name="_num">Number.</param>
	public void SetNum( int _index, int _num )
	{
		if( ! array_check( _index ) ) {
			return;
		}

		a_num[ _index ] = _num;
		num_check( _index );
	}

	/// <summary>
	/// あ行の番号＋
	/// </summary>
	/// <param name="_index">Index.</param>
	/// <param name="_num">Number.</param>
	public void AddNum( int _index, int _num )
	{
		if( ! array_check( _index ) ) {
			return;
		}

		a_num[ _index ] += _num;
		num_check( _index );
	}

	/// <summary>
	/// あ行の番号を取得
	/// </summary>
	/// <returns>The number.</returns>
	/// <param name="_index">Index.</param>
	public int GetNum( int _index )
	{
		if( ! array_check( _index ) ) {
			return MIN_NUM;
		}

		return a_num[ _index ];
	}

	/// <summary>
	/// 配列チェック
	/// </summary>
	/// <returns><c>true</c>, if check was arrayed, <c>false</c> otherwise.</returns>
	/// <param name="_index">Index.</param>
	private bool array_check( int _index )
	{
		if( _index < 0 || _index >= MAX_INDEX ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// 値チェック
	/// </summary>
	/// <param name="_index">Index.</param>
	private void num_check( int _index )
	{
		// Numbers wrap around. With a max of 5, adding 1 to 5 gives 1, and subtracting 1 from 1
		// gives 5. A jump further past either end also lands on 1 or on the max.
		if( a_num[ _index ] < MIN_NUM ) {
			//最後へ
			a_num[ _index ] = a_num_max[ _index ];
		}

		if( a_num[ _index ] > a_num_max[ _index ] ) {
			//最初へ
			a_num[ _index ] = MIN_NUM;
		}
	}

}
