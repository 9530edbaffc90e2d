/*
 * Forwards each stage of a UI drag (begin, drag, end) to the chapter mover, but only while the
 * current scene is named WorldMap; in any other scene the event is dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldMapDragManager : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler{
    public PP_ChapterMover ChapterMoverScript;

    public void OnBeginDrag(PointerEventData eventData){
        if(PP_SceneManager.CurrentSceneName.Equals("WorldMap")){
            ChapterMoverScript.OnBeginDrag(eventData);
        }            
    }
    
    public void OnDrag(PointerEventData eventData){
        if(PP_SceneManager.CurrentSceneName.Equals("WorldMap")){
            ChapterMoverScript.OnDrag(eventData);
        }
    }
    
    public void OnEndDrag(PointerEventData eventData){
        if(PP_SceneManager.CurrentSceneName.Equals("WorldMap")){
            ChapterMoverScript.OnEndDrag(eventData);
        }
    }
}    
