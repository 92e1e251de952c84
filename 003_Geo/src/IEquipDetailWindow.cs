/*
 * Shows the detail of one inventory item and takes a close callback.
 */
using System;

public interface IEquipDetailWindow {
    bool Show(Action _close_callback, InventoryItemParameter _parameter);
}
