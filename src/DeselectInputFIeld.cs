using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class DeselectInputFIeld : MonoBehaviour
{
    TMP_InputField inputField;

    void Start()
    {
        inputField = GetComponent<TMP_InputField>();
    }

    public void DeselectInputField()
    {
        //escape input field when a plan button gets clicked
        //always clear selection BUT dont do it when we even selected something already
        EventSystem eventSystem = EventSystem.current;
        // Clearing the selection frees CameraController, which ignores input while anything is
        // selected; skipped while a selection change is under way.
        if (!eventSystem.alreadySelecting)
        {
            eventSystem.SetSelectedGameObject(null);
        }
    }
}
