/*
 * Half a second after it is enabled or told the orientation changed, sets this object's X to 0
 * through SetPosX, provided its parent has a parent. A restart stops any pending wait first, so
 * only one wait runs at a time.
 */
using UnityEngine;
using System.Collections;

public class Lock_Position : MonoBehaviour {

	IEnumerator  SetPosition_Coroutine () {
        yield return new WaitForSeconds(0.5f);
        SetPosition();
	}
	
    void OnEnable()
    {
        StartCoroutine("SetPosition_Coroutine");
    }

	public void SetPosition () {
        if (transform.parent.parent != null)
            transform.SetPosX(0);
	}

    public void BroadcastMessage_ChangeOrientation()
    {
        StopCoroutine("SetPosition_Coroutine");
        StartCoroutine("SetPosition_Coroutine");
    }
}
