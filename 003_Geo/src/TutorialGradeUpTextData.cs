/*
 * Holds the tutorial's NPC lines as fixed groups of message strings fetched from the text manager,
 * and hands out a group by step id. The static arrays are filled when the type's static fields are
 * initialized, no later than the first GetText call, so TextDataManager must be able to serve
 * NpcMessage entries by then.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialGradeUpTextData
{
    /// <summary>
    /// Ids 1 to 13 map in order onto NpcMessage entries 20 through 37. Groups 5, 7, 8, 10 and 12
    /// hold two consecutive entries, and the rest hold one.
    /// </summary>
    private static string[] text_01 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 20),
    };
    private static string[] text_02 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 21),
    };
    private static string[] text_03 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 22),
    };
    private static string[] text_04 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 23),
    };
    /// <summary>
    /// For group 5, index 0 is entry 24 and index 1 is entry 25.
    /// </summary>
    private static string[] text_05 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 24),
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 25),
    };
    private static string[] text_06 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 26),
    };
    private static string[] text_07 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 27),
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 28),
    };
    private static string[] text_08 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 29),
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 30),
    };
    private static string[] text_09 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 31),
    };
    private static string[] text_10 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 32),
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 33),
    };
    private static string[] text_11 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 34),
    };
    private static string[] text_12 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 35),
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 36),
    };
    private static string[] text_13 = new string[]
    {
		Singleton<TextDataManager>.Instance.GetCategorizeTextData( WordsAndTextCategory.NpcMessage, 37),
    };

	/// <summary>
	/// Returns the shared array itself rather than a copy, so writing into the result changes what
	/// later callers get. Any id outside 1 to 13, such as 0 or 14, gives null, and callers must
	/// check for it.
	/// </summary>
	public static string[] GetText( int _id )
	{
		switch(_id)
		{
		case 1:
			return text_01;
		case 2:
			return text_02;
		case 3:
			return text_03;
		case 4:
			return text_04;
		case 5:
			return text_05;
		case 6:
			return text_06;
		case 7:
			return text_07;
		case 8:
			return text_08;
		case 9:
			return text_09;
		case 10:
			return text_10;
		case 11:
			return text_11;
		case 12:
			return text_12;
		case 13:
			return text_13;
		default:
			return null;
		}
	}
}
