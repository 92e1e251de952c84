/// <summary>
/// ファクター効果のマスターデータ
/// </summary>
public class AbyssFactorEffectMaster
{
	/// <summary>
	/// A null row leaves both IDs at the int default of 0 instead of throwing.
	/// </summary>
	public int EffectID { get; private set; }
	public int NameID { get; private set; }

	public AbyssFactorEffectMaster(Geo.MasterData.AbyssFactorEffectData _load_data)
	{
		if (_load_data == null) return;

		this.EffectID = _load_data.EffectID;
		this.NameID = _load_data.NameID;
	}
}
