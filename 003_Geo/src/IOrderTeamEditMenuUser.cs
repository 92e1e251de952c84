/*
 * Receives order-cancel and close touches from the team edit menu.
 */
using UnityEngine;

public interface IOrderTeamEditMenuUser {

    void OrderTeamEdit_OnTouchOrderCancel();
    void OrderTeamEdit_OnTouchClose();

}
