/*
 * Connects a Toggle to commenting mode: ToggleState calls ModeSwitch.CommentingMode only while the
 * toggle is on, and Enter turns the toggle off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommentButton : MonoBehaviour
{
    private Toggle toggle;
    [SerializeField] private ModeSwitch modeSwitch;

    private void Start()
    {
        toggle = GetComponent<Toggle>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ToggleOff();
        }
    }

    public void ToggleState()
    {
        // Turning the toggle off returns here, so ActiveBrowsingMode keeps its value.
        if (toggle.isOn == false)
        {
            return;
        }

        modeSwitch.CommentingMode();
    }

    private void ToggleOff()
    {
        toggle.isOn = false;
    }
}
