/// <summary>
/// Word checker built from the master data's NG and OK word collections; WordFilter strips special
/// characters first, then rich-text tags.
/// </summary>
public class WordCheckerClient : Geo.Common.WordChecker {
	public WordCheckerClient() : base(MasterDataManager.ngWordMasterManager.NGWordCollection, MasterDataManager.okWordMasterManager.OKWordCollection) {
	}

	public static string WordFilter(string _text) {
		_text = Geo.Common.WordChecker.RemoveSpecialChar(_text);
		_text = Geo.Common.WordChecker.RemoveUnityRechTextTag(_text);
		return _text;
	}
}
