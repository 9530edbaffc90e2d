using UnityEngine;

/// <summary>
/// Christmas event notice, queued after loading while the game info's xmas_event_left_time is not
/// "0" (the same time gives the pre-game boosts their discount). The callback given to ShowPopup
/// runs when it closes.
/// </summary>
public class Popup_Chrismas : PopupBase
{
}
