/*
 * Receives player list checkbox, selection and player count changes.
 */
using UnityEngine;

public interface IPlayerListSelectorNotifier
{
    void OnCheckBoxChangeEvent();

    void OnSelectContentEvent(PlayerListData _data);

    void OnPlayerCountChangeEvent(int _player_count);

}
