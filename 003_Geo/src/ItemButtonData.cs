/// <summary>
/// Pairs an inventory parameter with its button index, copying name and icon once; a null parameter
/// gives an empty name and INVALID_PARAM icon.
/// </summary>
public class ItemButtonData {
	public ItemButtonData( InventoryItemParameter _param , int _button_num ) {

		buttonNum = _button_num;

		Parameter = _param;

		if ( _param == null ) {
			Name = string.Empty;
			iconParam = ItemIconParam.INVALID_PARAM;
			return;
		}

		Name = Parameter.Name;
		iconParam = Parameter.iconParam;
	}

	public string Name { get; private set; }
	public ItemIconParam iconParam { get; private set; }

	public int buttonNum { get; private set; }
	public InventoryItemParameter Parameter { get; private set; }
}
