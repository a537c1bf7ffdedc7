// Stand-in for TextMeshPro (TMPro): a text and an input field that the EventSystem selects.
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_InputField : Selectable
    {
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();

        public void ActivateInputField()
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Ends editing; the selection stays.
        /// </summary>
        public void DeactivateInputField()
        {
            onEndEdit.Invoke(text);
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }
    }
}
