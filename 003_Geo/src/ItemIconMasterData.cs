/*
 * Wraps an ItemIconData row as read-only values. The constructor copies each field and casts the
 * two int type columns to ItemIconType and ItemIconBaseType.
 */
using Geo.Common;
using Geo.MasterData;

/// <summary>
/// アイテムアイコン
/// </summary>
public class ItemIconMasterData
{
	public ItemIconMasterData( ItemIconData _data )
	{
		this.iconID			= _data.IconID;
		// An enum cast accepts any int, so an undefined type id passes through unchecked.
		this.iconType		= (ItemIconType)_data.IconTypeID;
		this.iconName1		= _data.IconName1;
		this.iconColorID1	= _data.IconColorID1;
		this.iconName2		= _data.IconName2;
		this.iconColorID2	= _data.IconColorID2;
		this.baseImageType	= (ItemIconBaseType)_data.BaseImageType;
	}
	public int iconID { get; private set; }
	public ItemIconType iconType { get; private set; }
	public string iconName1 { get; private set; }
	public int iconColorID1 { get; private set; }
	public string iconName2 { get; private set; }
	public int iconColorID2 { get; private set; }
	public ItemIconBaseType baseImageType { get; private set; }

}
