/*
 * Drives a physics ship from input and tracks its lives, hit reaction and hull look. MoveShip
 * pushes the Rigidbody forward and turns the transform by euler yaw. An enemy bullet collision
 * first lowers lives through OnHit. It then starts a two-second invincible window and swaps model
 * or material to match the lowered lives. OnHit refreshes the heart icons and calls the game
 * manager's game over once lives reach zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipController : MonoBehaviour
{
    #region serialized fields

        public GameObject mainCam;

        [Header("Controls/Physics")]
        public float movePower;
        public float maxSpeed;
        public float turnSpeed;

        [Header("Models")]
        public GameObject regModel;
        public GameObject boatBox;
        public Material semiRuinedMaterial;
        public GameObject ruinedModel;
       /// <summary>
       /// Starting lives; the heart and model switches only handle values 0 to 3.
       /// </summary>
       public int lives = 3;
    #endregion

    #region cached components

    private Rigidbody rb;
    private Animator anim;

    #endregion

    #region local fields
   
    private float waveUpdateDelta;
    private float waveTimer;
    private bool isInvincible;
    /// <summary>
    /// Needs at least three entries, one per life.
    /// </summary>
    public Image[] hearts;
    #endregion

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        waveTimer = waveUpdateDelta;
    }

    private void Update()
    {
        waveUpdateDelta -= Time.deltaTime;
        if (waveUpdateDelta <= 0)
        {
            waveTimer = waveUpdateDelta;

        }
    }

    [ContextMenu("TEST death")]
    public void TestDie()
    {
        // From three lives this drops straight to 0, hiding all hearts and ending the game.
        OnHit(3);
    }

    #region enemy bullet collision stuff
    private void OnCollisionEnter(Collision coll)
    {
        Debug.LogFormat("Ship collision, name: {0}, tag: {1}", coll.gameObject.name, coll.gameObject.tag);
        if (coll.gameObject.tag == "EnemyBullet" && !isInvincible)
        {
            OnHit(1);
            ActivateInvincibility();
            // Runs by method name, so renaming DeactivateInvincibility stops the window from ever
            // ending.
            Invoke("DeactivateInvincibility", 2);
            // Runs after OnHit so the look matches the reduced count, e.g. 3 to 2 gives the
            // semi-ruined material.
            SetShipModelAndTexture();
        }
     
    }

    private void SetShipModelAndTexture()
    {
        // Lives below 0 or above 3 match no case and leave the model unchanged.
        switch (this.lives)
        {
            case 3:
                this.regModel.SetActive(true);
                this.ruinedModel.SetActive(false);
                break;
            case 2:
                this.boatBox.GetComponent<Renderer>().material = this.semiRuinedMaterial;
                break;
            case 1:
            case 0:
                this.regModel.SetActive(false);
                this.ruinedModel.SetActive(true);
                break;
        }
       
    }

    public void OnHit(int damage)
    {
        Debug.LogFormat("Ship.OnHit(damege= {0})", damage);
        // A hit larger than the remaining lives goes negative, e.g. 2 minus 3 gives -1. The heart
        // switch then changes nothing, but death still fires.
        this.lives = this.lives - damage;
        SetHeartUI();
        if (this.lives <= 0)
        {
            OnDeath();
        }
    }

    private void SetHeartUI()
    {
        switch (this.lives)
        {
            case 0:
                this.hearts[0].gameObject.SetActive(false);
                this.hearts[1].gameObject.SetActive(false);
                this.hearts[2].gameObject.SetActive(false);
                break;
            case 1:
                this.hearts[0].gameObject.SetActive(true);
                this.hearts[1].gameObject.SetActive(false);
                this.hearts[2].gameObject.SetActive(false);
                break;
            case 2:
                this.hearts[0].gameObject.SetActive(true);
                this.hearts[1].gameObject.SetActive(true);
                this.hearts[2].gameObject.SetActive(false);
                break;
            case 3:
                this.hearts[0].gameObject.SetActive(true);
                this.hearts[1].gameObject.SetActive(true);
                this.hearts[2].gameObject.SetActive(true);
                break;
        }
    }

    private void OnDeath()
    {
        GameManager.gm.OnGameOver();
    }

    private void ActivateInvincibility()
    {
        this.isInvincible = true;
    }

    private void DeactivateInvincibility()
    {
        this.isInvincible = false;
    }
#endregion

    #region control-related methods
    public void MoveShipTEST(Inp inp)
    {
        if (inp.Vertical > 0)
        {
            // Sets world-forward velocity directly at maxSpeed instead of adding force.
            this.rb.velocity = Vector3.forward * this.maxSpeed;
        }

    }

    public void MoveShip(Inp inp)
    {
        //Moving forward and backwards:
        if(inp.Vertical < 0)
        {
            // Backward input is dropped, so the later turn check sees 0 here.
            inp.Vertical = 0;
        }
        else if(inp.Vertical > 0)
        {   
            // Force stops once speed reaches maxSpeed. One push can still carry it a little past.
            if(this.rb.velocity.magnitude < this.maxSpeed)
            {
                rb.AddForce(this.movePower * inp.Vertical * this.transform.forward);
            }
            
        }


        //Turning left and right:
        Vector3 vel = new Vector3(inp.Horizontal, 0, inp.Vertical);
        // No horizontal input leaves nothing to turn, e.g. (0,0,1) returns here.
        if(vel == Vector3.zero || vel == Vector3.forward)
        {
            return;
        }

        if (inp.Horizontal > 0)
        {
            // The step is applied per call and is not scaled by frame time.
            AddRotationY(this.transform, this.turnSpeed );
        }
        else if (inp.Horizontal < 0)
        {
            AddRotationY(this.transform, -this.turnSpeed);
        }
    }

    private void AddRotationY(Transform trans, float deltaY)
    {
        float currentRot = trans.rotation.eulerAngles.y;
        // The sum may leave 0 to 360, e.g. 350 plus 20 gives 370, which converts to the same
        // rotation as 10.
        ChangeRotationY(trans, currentRot + deltaY);
    }

    private void ChangeRotationY(Transform trans, float newY)
    {
        // Keeps the current x and z angles and replaces only yaw.
        Vector3 rot = trans.rotation.eulerAngles;
        rot.y = newY;
        Quaternion q = trans.rotation;
        q.eulerAngles = rot;
        trans.rotation = q;
    }

    private float RotateTowards(float startZ, float targetZ, float maxDelta)
    {
        // Moves start toward target by at most maxDelta without overshooting. Start 10 and target
        // 3 with step 5 gives 5. Target 8 clamps to 8.
        if(startZ>targetZ)
        {
            if(startZ-maxDelta<targetZ)
            {
                return targetZ;
            }
            else
            {
                return startZ - maxDelta;
            }
        }
        else
        {
            // Equal start and target land here and return the target when maxDelta is positive.
            if (startZ + maxDelta > targetZ)
            {
                return targetZ;
            }
            else
            {
                return startZ + maxDelta;
            }
        }
    }

#endregion
}
