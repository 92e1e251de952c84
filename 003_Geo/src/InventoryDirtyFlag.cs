// インベントリへの参照
// 容量(物品所持数)が変わったらこの値を直す
public enum InventoryDirtyFlag : int {
    None = 0x00,
    Bag = 0x01,
    Garage = 0x02,
    /// <summary>
    /// Combines Bag and Garage, so All is 0x03 and marks both.
    /// </summary>
    All = Bag | Garage
}
