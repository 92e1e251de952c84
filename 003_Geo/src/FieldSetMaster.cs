/// <summary>
/// Holds one field set row as read-only int and bool properties copied from FieldSetData. A null
/// row leaves every property at its default, 0 or false, so such an entry reads like a field set
/// with no groups and no flags set. IsBattleField stays an int, and FieldSetDataManager treats only
/// the value 1 as a battle field.
/// </summary>
public class FieldSetMaster
{
	public FieldSetMaster(Geo.MasterData.FieldSetData _load_data)
	{
		if (_load_data == null) { return; }

		FieldSetId					= _load_data.FieldSetId;
		FieldModelId				= _load_data.FieldModelId;
		IsBattleField				= _load_data.IsBattleField;
		BgmId						= _load_data.BgmId;
		PlaceableFieldObjectGroupId = _load_data.PlaceableFieldObjectGroupId;
		NpcGroupId					= _load_data.NpcGroupId;
		EnemyPopAreaGroupId			= _load_data.EnemyPopAreaGroupId;
		FieldChangePointGroupId		= _load_data.FieldChangePointGroupId;
		EventAreaGroupId			= _load_data.EventAreaGroupId;
		PathId						= _load_data.PathId;
		DefaultSpawnId				= _load_data.DefaultSpawnId;
		ImmediateRevive				= _load_data.ImmediateRevive;
		ReasonableLV				= _load_data.ReasonableLV;
	}

	public int FieldSetId					{ get; private set; }
	public int FieldModelId					{ get; private set; }
	public int IsBattleField				{ get; private set; }
	public int BgmId						{ get; private set; }
	public int PlaceableFieldObjectGroupId	{ get; private set; }
	public int NpcGroupId					{ get; private set; }
	public int EnemyPopAreaGroupId			{ get; private set; }
	public int FieldChangePointGroupId		{ get; private set; }
	public int EventAreaGroupId				{ get; private set; }
	public int PathId						{ get; private set; }
	public int DefaultSpawnId				{ get; private set; }
	public bool ImmediateRevive				{ get; private set; }
	public int ReasonableLV					{ get; private set; }
}
