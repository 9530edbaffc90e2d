/*
 * A MonoBehaviour that holds a tk2dCameraAnchor reference; its Start and Update do nothing.
 */
using UnityEngine;

public class Tutorial002_1 : MonoBehaviour {
    public tk2dCameraAnchor mtk2dCameraAnchor;
    
	void Start () {
    }
    
    void Update () {
    }
}
