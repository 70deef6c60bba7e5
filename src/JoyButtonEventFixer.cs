/*
 * Each frame, fires a UI Button's click when a chosen joystick input is pressed, letting pad
 * buttons trigger that Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoyButtonEventFixer : MonoBehaviour {
    void Awake() {
        // Cached once for Update; expects a Button on the same GameObject.
        button = GetComponent<Button>();
    }
    public enum ButtonToUse {
        InpButtonA,InpButtonB,InpButtonStart
    }
    public ButtonToUse buttonToUse;
    private Button button;
    // Update is called once per frame
    void Update() {
            // True only on the frame the input goes down, so holding it gives one click.
            if (GetButtonDown(buttonToUse)) {
            button.onClick.Invoke();
        }
    }
    bool GetButtonDown (ButtonToUse butt) {
        switch (butt) {
            case ButtonToUse.InpButtonA:
                return Input.GetButtonDown("JoyA");
            case ButtonToUse.InpButtonB:
                return Input.GetButtonDown("JoyB");
            case ButtonToUse.InpButtonStart:
                // The Start choice reads the input named "Cancel", not a Joy-prefixed one.
                return Input.GetButtonDown("Cancel");
            default:
                return false;
        }
    }
}
