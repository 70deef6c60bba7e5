using UnityEngine;

//Inp recieves the necessary data and sends it anywhere depending on what called it.

public class Inp {
	public float Horizontal;
	public float Vertical;
	public bool ButtonA;
	public bool ButtonB;


    //gets input for PC
	public void GetInp (PlayerController.PlayerNum playerNum)
	{
		switch (playerNum) {
		case PlayerController.PlayerNum.P1:
			Horizontal = Input.GetAxis ("P1Horizontal");
			Vertical = Input.GetAxis ("P1Vertical");
			// Action uses GetButton, which is true every frame it is held. Switch is true only on
			// the press frame.
			ButtonA = Input.GetButton ("P1Action");
			ButtonB = Input.GetButtonDown ("P1Switch");
			break;

		case PlayerController.PlayerNum.P2:
			Horizontal = Input.GetAxis ("P2Horizontal");
			Vertical = Input.GetAxis ("P2Vertical");
			ButtonA = Input.GetButton ("P2Action");
			ButtonB = Input.GetButtonDown ("P2Switch");
			break;
		}
	}

	//also works w playstation 
	public void GetInp_XboxOne_And_PS3_Controllers(PlayerController.PlayerNum playerNum){
		
		switch (playerNum) {
		case PlayerController.PlayerNum.P1:
			// Raw axes skip smoothing, so digital input gives exactly -1, 0 or 1.
			Horizontal = Input.GetAxisRaw ("Joy1 Axis 1");
			Vertical = Input.GetAxisRaw ("Joy1 Axis 2");

			// A button counts only on its press frame.
			ButtonA = Input.GetKeyDown(KeyCode.Joystick1Button0);
			ButtonB = Input.GetKeyDown(KeyCode.Joystick1Button1);
			break;

		case PlayerController.PlayerNum.P2:
			Horizontal = Input.GetAxisRaw ("Joy2 Axis 1");
			Vertical = Input.GetAxisRaw ("Joy2 Axis 2");

			ButtonA = Input.GetKeyDown(KeyCode.Joystick2Button0);
			ButtonB = Input.GetKeyDown(KeyCode.Joystick2Button1);
			break;
		}
	}
}
