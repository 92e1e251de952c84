/*
 * Copies an Item_TrapData row into read-only properties; trap and target type numbers are cast to
 * their enums without range checks, and scriptID takes TrapMasterId.
 */
using Norrarix.MasterData;
using Geo.MasterData;


[System.Serializable]
public class TrapMasterData
{
	public TrapMasterData(Item_TrapData _trap_data)
	{
		this.scriptID		= _trap_data.TrapMasterId;
		this.itemTrapType	= (ItemTrapType)_trap_data.TrapType;
		this.lifeTime		= _trap_data.LifeTime;
		this.Radius			= _trap_data.Radius;
		this.targetType		= (TrapTargetType)_trap_data.TargetType;
	}

	public int				scriptID { get; private set; }
	public ItemTrapType		itemTrapType { get; private set; }
	public float			lifeTime { get; private set; }
	public float			Radius { get; private set; }

	public TrapTargetType	targetType { get; private set; }
}
