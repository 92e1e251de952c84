/// <summary>
/// 仮想通貨を消費するダイアログボックスの中身. 左側の項目名と、所持・消費の値を持つ.
/// </summary>
public class VirtualMoneyReduceDialogBoxParameter
{
	/// <summary>
	/// The three labels are fixed at construction; the amounts are set separately through
	/// SetReduceParameter.
	/// </summary>
	public string hasText { get; private set; }			// 所持
	public string reduceText { get; private set; }		// 消費
	public string totalText { get; private set; }		// 消費後

	public int currentVirtualMoney { get; private set; }
	public int reduceVirtualMoney { get; private set; }

	/// <summary> 消費後の仮想通貨（足りない時は負になる） </summary>
	public int afterVirtualMoney { get { return currentVirtualMoney - reduceVirtualMoney; } }

	/// <summary>
	/// Labels are stored exactly as given.
	/// </summary>
	public VirtualMoneyReduceDialogBoxParameter( string _has_text, string _reduce_text, string _total_text )
	{
		hasText = _has_text;
		reduceText = _reduce_text;
		totalText = _total_text;
	}

	/// <summary>
	/// 左側の項目名を既定のテキストにしたパラメータ
	/// </summary>
	public static VirtualMoneyReduceDialogBoxParameter CreateDefaultLeftText()
	{
		// Pulls the three left-column labels from the menu text table; the amounts still have to
		// be set afterwards.
		return new VirtualMoneyReduceDialogBoxParameter(
			Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.HasVirtualMoneyText ),
			Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ReduceVirtualMoneyText ),
			Singleton<TextDataManager>.Instance.GetMenuTextData( WordsAndText.MenuTextID.ReduceVirtualMoneyTotal ) );
	}

	/// <summary>
	/// Amounts stay 0 until this is called; afterVirtualMoney is recomputed on each read, e.g.
	/// current 100 and reduce 150 give -50.
	/// </summary>
	public void SetReduceParameter( int _current_virtual_money, int _reduce_virtual_money )
	{
		currentVirtualMoney = _current_virtual_money;
		reduceVirtualMoney = _reduce_virtual_money;
	}
}
