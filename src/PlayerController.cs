using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One instance runs per player; both share the static freePanel, so the three panels stay split as
/// one each plus one free.
/// </summary>
public class PlayerController : MonoBehaviour//basic interface script for a player to controll the game
{
    //to controll what specific actions an input execute
    public enum PlayerNum { P1 = 1, P2 = 2 };

    //set on prefab
    public PlayerNum playerNum; 
    public ShipController shipScript;
    public CannonController cannonController;
    public SonarControl sonarControl;

    /// <summary>
    /// The values also index nothing here; only the switch statements below map each panel to its
    /// start, work and end methods.
    /// </summary>
    public enum ControlPanel { Nav = 1, Sonar = 2, Action = 3 };//the different pannels this player can work on

    //UI controll display icons
    public Sprite navIcon;
    public Sprite sonarIcon;
    public Sprite attackIcon;

    //static var to keep track of whats free 
    static public ControlPanel freePanel;//the panel the player has swiched off
    public ControlPanel currentControl;//the current panel the player is working on

    //input var
    Inp inp;//input class that recives input


    //test vars
    [Header("Test vars")]//this block is all test vars for changeing colors to show where players are interacting
    public GameObject sonarPanel;
    public GameObject shipPanel;
    public GameObject actionPanel;

    public UnityEngine.UI.Image UIControlDisplay;


    //boolean flags
    public bool testWithPS3Cont;



	//initilizer
	void Start () 
    {
        // Created before the Start calls below, which receive it as a parameter.
        inp = new Inp();


        //set the players control
        if (playerNum == PlayerNum.P1)
        {
            // P1 begins on Nav and P2 on Sonar, so Action is the one left free.
            StartNavShip(inp);
        }
        else
        {
            StartWorkSonar(inp);
        }

        //set the free control
        freePanel = ControlPanel.Action;

        
	}
	
	// Update is called once per frame
    void Update()
    {
        // No input is read or acted on outside the Playing state, so panels cannot be swapped
        // while paused or in menus.
        if (GameManager.gm.gameState != GameManager.GameState.Playing)
            return;

        if (testWithPS3Cont)
            inp.GetInp_XboxOne_And_PS3_Controllers(playerNum);
        else
            inp.GetInp(playerNum);//get input set in input class


        // A swap takes the whole frame; the panel's own input is not processed on the frame B is
        // pressed.
        if (inp.ButtonB)
            SwitchPanel(inp);
        else
        {
            // Only the panel this player currently holds receives the input, so the two players
            // never drive the same controller.
            switch (currentControl) 
            {
                case ControlPanel.Nav:
                    NavShip(inp);
                    break;

                case ControlPanel.Sonar:
                    WorkSonar(inp);
                    break;

                case ControlPanel.Action:
                    DoAction(inp);
                    break;
            }
        }
	}

    //util method: releases the player from the panel thats been worked on and swiches to the other panel
    void SwitchPanel(Inp inp)
    {
        //end the current one
        ControlPanel oldFree = currentControl;

        // The current panel must be released before the free one is started, since each Start
        // method overwrites currentControl.
        switch (currentControl)
        {
            case ControlPanel.Action:
                EndDoAction(inp);
                break;

            case ControlPanel.Nav:
                EndNavShip(inp);
                break;

            case ControlPanel.Sonar:
                EndWorkSonar(inp);
                break;
        }


        //start the free one
        switch (freePanel)
        {
            // Starting the free panel sets currentControl to it, so oldFree, captured above, is
            // the only record of the panel just left.
            case ControlPanel.Action:
                StartDoAction(inp);
                break;

            case ControlPanel.Nav:
                StartNavShip(inp);
                break;

            case ControlPanel.Sonar:
                StartWorkSonar(inp);
                break;
        }

        //set the new free one
        freePanel = oldFree;
    }

    //************SHIP MOVEMENT CONTROLS/FUNCTIONS

    //set up the ship panel to be in use
    void StartNavShip(Inp inp)
    {
        //set the current controll
        currentControl = ControlPanel.Nav;


        //some test visuals
        if (playerNum == PlayerNum.P1)
            shipPanel.GetComponent<Renderer>().material.color = Color.red;
        else
            shipPanel.GetComponent<Renderer>().material.color = Color.green;

        //show what player has this panel. I know this could be a one liner but here for viewability
        shipPanel.GetComponentInChildren<TextMesh>().text = playerNum.ToString();


        //just for completion's sake, set the controll display
        SetControlDisplay(ControlPanel.Nav);
    }

    //move the ship based on input
    void NavShip(Inp inp)
    {
        // Input is passed straight on; the ship script decides what each button or axis means.
        shipScript.MoveShip(inp);
    }

    //end the ship panel interaction
    void EndNavShip(Inp inp)
    {
        //some test visuals
        shipPanel.GetComponent<Renderer>().material.color = Color.gray;
        // Clearing the label marks the panel as unowned until a player starts it again.
        shipPanel.GetComponentInChildren<TextMesh>().text = string.Empty;
    }


    //*********SONAR CONTROLS/FUNCTIONS

    //set up the sonar panel to be in use
    void StartWorkSonar(Inp inp)
    {
        //set the current controll
        currentControl = ControlPanel.Sonar;


        //some test visuals
        if (playerNum == PlayerNum.P1)
            sonarPanel.GetComponent<Renderer>().material.color = Color.red;
        else
            sonarPanel.GetComponent<Renderer>().material.color = Color.green;

        //show what player has this panel. I know this could be a one liner but here for viewability
        sonarPanel.GetComponentInChildren<TextMesh>().text = playerNum.ToString();


        //set the controll display
        SetControlDisplay(ControlPanel.Sonar);
    }

    //move the sonar ship based on input
    void WorkSonar(Inp inp)
    {
        sonarControl.RecieveInput(inp);//give the input class to the sonar class
    }

    //end the sonar panel interaction
    void EndWorkSonar(Inp inp)
    {
        //some test visuals
        sonarPanel.GetComponent<Renderer>().material.color = Color.gray;
        sonarPanel.GetComponentInChildren<TextMesh>().text = string.Empty;
    }


    //*******ACTION CONTROLS/FUNCTIONS

    void StartDoAction(Inp inp)
    {
        //set the current controll
        currentControl = ControlPanel.Action;


        //some test visuals
        if (playerNum == PlayerNum.P1)
            actionPanel.GetComponent<Renderer>().material.color = Color.red;
        else
            actionPanel.GetComponent<Renderer>().material.color = Color.green;

        //show what player has this panel. I know this could be a one liner but here for viewability
        actionPanel.GetComponentInChildren<TextMesh>().text = playerNum.ToString();


        //set the controll display
        SetControlDisplay(ControlPanel.Action);
    }

    /// <summary>
    /// Called every Playing frame while this player holds the Action panel, except on frames where
    /// B swaps panels.
    /// </summary>
    void DoAction(Inp inp)
    {
        cannonController.RecieveInput(inp);
    }

    //end the action panel interaction
    void EndDoAction(Inp inp)
    {
        //some test visuals
        actionPanel.GetComponent<Renderer>().material.color = Color.gray;
        actionPanel.GetComponentInChildren<TextMesh>().text = string.Empty;
    }

    //this is to set the display along with the player
    void SetControlDisplay(ControlPanel panelType)
    {
        // Runs on every panel start, so the icon always matches currentControl after a swap.
        switch (panelType)
        {
            case ControlPanel.Nav:
                UIControlDisplay.sprite = navIcon;
                break;

            case ControlPanel.Sonar:
                UIControlDisplay.sprite = sonarIcon;
                break;

            case ControlPanel.Action:
                UIControlDisplay.sprite = attackIcon;
                break;
        }
    }
}
