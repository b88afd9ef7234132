/*
 * Turns a horizontal swipe over the story book into page changes by comparing the mouse's world x
 * at drag start and end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoryBookDragManager : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
    public StoryBookManager storyBookManager;
    Vector3 startPos;

    public void OnBeginDrag(PointerEventData eventData) {
        this.startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    /// <summary>
    /// This is left empty, but it lets the EventSystem pick this object as a drag target for begin
    /// and end events.
    /// </summary>
    public void OnDrag(PointerEventData eventData) {
    }

    public void OnEndDrag(PointerEventData eventData) {
        Vector3 endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float endPosX = endPos.x;
        float startPosX = startPos.x;

        // A rightward move over 0.1 world units goes back a page and a leftward one goes forward;
        // smaller moves do nothing.
        if(endPosX - startPosX > 0.1f) {
            storyBookManager.BeforeStoryBtn();
        }
        else if (startPosX - endPosX > 0.1f) {
            storyBookManager.NextStoryBtn();
        }
    }
}
