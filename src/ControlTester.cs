/*
 * Component that only stores a control panel choice, set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlTester : MonoBehaviour {
    public PlayerController.ControlPanel panelType;
}
