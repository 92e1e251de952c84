/// <summary>
/// ファクターツリー配置情報
/// </summary>
public class FactorTreePlaceMaster {
    public FactorTreePlaceMaster( Geo.MasterData.FactorTreePlaceData _load_data ) {
        // A null record leaves every property at its default value instead of throwing.
        if( _load_data == null ) {
            return;
        }
        // NameText and explainText fetch their strings from TextDataManager through NameId and
        // ExplainTextId on every access; nothing is cached here.
        this.FactorTreeId = new SkillTreeID( _load_data.FactorTreeId );
        this.Category = (SkillCategoryID)_load_data.WeaponCategory;
        this.NameId = _load_data.NameId;
        this.ExplainTextId = _load_data.ExplainTextId;
    }

    //配置する木のID
    public SkillTreeID FactorTreeId { get; private set; }
    //木のカテゴリ
    public SkillCategoryID Category { get; private set; }
    //木の名前ID
    public int NameId { get; private set; }
    //木の解説ID
    public int ExplainTextId { get; private set; }

    /// <summary> ファクターツリーの名前 </summary>
    public string NameText { get { return Singleton<TextDataManager>.Instance.GetSkillTreeText( NameId ); } }
    /// <summary> ファクターツリーの説明文章 </summary>
    public string explainText { get { return Singleton<TextDataManager>.Instance.GetSkillTreeText( ExplainTextId ); } }
}
