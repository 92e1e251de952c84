/*
 * Receives quick matching, party and cancel touches from the matching select menu.
 */
using UnityEngine;

public interface IQuickMatchingSelectUser {
    void QuickMatchingSelect_OnTouchQuickMatching();
    void QuickMatchingSelect_OnTouchParty();
    void QuickMatchingSelect_OnTouchCancel();
}
