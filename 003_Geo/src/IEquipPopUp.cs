/*
 * Equipment selection pop-up shown for a part type with a list of button data, closed by Hide or
 * HideImmediately, with select, long-press and remove-change callbacks set through one call.
 */
using System;
using Geo.Common.GameParameter;
using System.Collections.Generic;

public interface IEquipPopUp 
{
    void Init();

    void Show(EquipPartsType _parts_type, List<EquipButtonData> _list_button_data, int _equip_no, EquipButton.ButtonType _button_type);
    void Hide();
    void HideImmediately();
    void SetEquipButtonCallback(EquipButtonCallbackEvent _select_callback, EquipButtonCallbackEvent _long_press_callback, Action<EquipPartsType, long, int> _remove_change_callback);

    bool isDrag { get; }
}
