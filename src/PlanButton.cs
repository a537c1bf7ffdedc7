/*
 * Tracks pointer hover through EventSystem pointer events in ModeSwitch.cursorOverPlanButton;
 * PlanController checks it before reacting to a press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlanButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        ModeSwitch.cursorOverPlanButton = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ModeSwitch.cursorOverPlanButton = false;
    }
}
