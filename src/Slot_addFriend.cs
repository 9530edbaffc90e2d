using UnityEngine;

/// <summary>
/// Slot Text.
/// Add friend and ask friend Heart and send Gift button prefab script.
/// </summary>
public class Slot_addFriend : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        // Guests see no friend slot; the check runs once at start, so a later login does not
        // reveal it.
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {

    }
}
