// 自動生成ファイル
// 編集禁止

public class SvnRevisionNumber
{
	/// <summary>
	/// A static field, so anything can change it at run time.
	/// </summary>
	public static int RevisionNumber = 0;
}
