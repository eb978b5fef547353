using UnityEngine;

/*
 * This is an example GamePlay script that is attached to the Player prefab.
 * NOTE: Currently, all combat functions solely depend on Input states via Unity.
 */
public class Combat : MonoBehaviour
{
    GameManager gm;             //Reference to the GM

    public GameObject proj1;    //Projectile prefab that is fired
    public PlayerShooterFX shooterFX;   //Reference to the shooterFX

    [Header("Combat Stats")]
    public bool human = true;   //Whether or not this is a human character, and is thus susceptible to human input
    public int hp;              //Current health
    public int hpMax;           //Maximum health
    public float aim;           //Angle to shoot to
    public Vector3 worldAim;    //The world point to fire to (If player character)
    [Header("Physics Stats")]   //Represent speed of character, the definition of speed here is when they are grounded
    public float moveSpeedX = 1;//Multiplier for horizontal movement speed
    public float speedXMax = 5; //Max horizontal speed
    public float jumpStrength = 10;  //Jump factor
    public float jumpGlide = 0.5f;   //How long the glide after a jump should last
    public float climbFactor = 0.5f; //The steepness of a slope that this character can climb without difficulty
    public float fireRate = 2;  //Number of shots per second
    public Rigidbody2D rb; //Reference to the Rigidbody2D
    public Vector2 movement;    //Character movement determined by keypresses
    public Vector2 speed;       //Current speed of character
    public float moveSpeedY;    //Move speed calculated according to constants
    public float jumpGlideTimer;//Current jump time
    public bool onGround;       //Whether or not the player is currently on ground (on a steep surface they cannot walk up to)

    public int team;        //Team number
    public const int
        CONTROL_JUMP = 0,
        CONTROL_SHOOT = 1;  //Each control should get its own constant number to facilitate getControl in special classes

    public Color teamColor; //Offset in color

    public float fireTimer; //Increments each second with increase of fireRate

    public void init()
    {
        // The GameManager is looked up on the object named "Camera", so that name must not change.
        gm = GameObject.Find("Camera").GetComponent<GameManager>();
        rb = GetComponent<Rigidbody2D>();
        worldAim = new Vector3();
        movement = new Vector2();
        hp = hpMax;
        // setHuman needs gm, so it has to run after the lookup above; a human character registers
        // itself as the camera's player.
        setHuman(human);
    }
    void Start()
    {
        // init may already have been called by a spawner, and gm being set is what shows that.
        if (gm == null) { init(); }
    }
    void Update()
    {
        updateAim();
        updateControls();
    }

    /*
     * Aim when human, else its the AI's job.
     */
    public void updateAim()
    {
        if (human)
        {
            worldAim = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            aim = GameManager.getAngle(transform.position.x, transform.position.y, worldAim.x, worldAim.y);
        }
    }
    /*
     * Control when human, else its the AI's job. Avoiding Invokes makes calculations smoother.
     */
    public void updateControls()
    {
        if (human)
        {
            movement.Set(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            if (Input.GetAxis("Jump") > 0.1f)       // jump - numbers less than 0.1f wouldn't matter, and 0.1f is the default threshold
            {
                if (onGround)
                {
                    jump();
                }
                else
                {
                    // Holding jump in the air adds an upward push that shrinks each frame until
                    // the glide runs out; it is only restored by jump().
                    rb.AddForce(new Vector2(0, jumpGlideTimer * 50));
                    jumpGlideTimer -= jumpGlide * Time.deltaTime;
                    if (jumpGlideTimer < 0) { jumpGlideTimer = 0; }
                }
            }
            speed.Set(movement.x * moveSpeedX, movement.y * moveSpeedY);
            // fireTimer grows by fireRate each second and a shot needs 1. Example: with fireRate 2
            // and fire held, there is one shot every 0.5 seconds.
            fireTimer += Time.deltaTime * fireRate;
            if (getControl(CONTROL_SHOOT) && fireTimer >= 1)
            {
                fireTimer = 0;
                shoot(aim, 10);
            }
        }
        else
        {
            aiMove();
        }

        if (onGround)
        {
            // On the ground, horizontal movement is a direct translate; in the air, force is
            // applied instead so momentum carries over.
            transform.Translate(new Vector3(speed.x * Time.deltaTime, 0, 0));
        }
        else
        {
            rb.AddForce(speed);
            if (Mathf.Abs(rb.velocity.x) > speedXMax)
            {
                // The sign of the velocity times speedXMax gives the capped velocity; the
                // difference is pushed back as a force. Example: velocity -7 with a cap of 5 gives
                // a push of +2.
                rb.AddForce(new Vector2(Mathf.Abs(rb.velocity.x) / (rb.velocity.x == 0 ? 1 : rb.velocity.x) * speedXMax - rb.velocity.x, 0));
            }
        }


    }

    /*
     * If any terrain collisions were detected, onGround is re-declared by the function Collide
     */
    void FixedUpdate()
    {
        // The flag is cleared every physics step and set again by the collision callback, so it is
        // true only while contact lasts.
        onGround = false;
    }

    /*
     * Normal jump, but the velocity is reset and the glide counter is also reset.
     */
    public void jump()
    {
        // Vertical velocity is zeroed so every jump has the same height however the character was
        // falling.
        rb.velocity = new Vector2(movement.x * moveSpeedX, 0);
        rb.AddForce(new Vector2(movement.x * moveSpeedX, jumpStrength * 50));
        jumpGlideTimer = jumpGlide;
        onGround = false;
    }
    /*
     * Checks control states. The only input class is Input when human == true, because nobody else should be able to access this, or ever touch it.
     * id_ is the ID of the control to check for, being a constant that is defined by any child mods. The mod should have its own set of constants.
     */
    public bool getControl(int id_)
    {
        if (human)
        {
            switch (id_)
            {
                case CONTROL_JUMP:
                    return Input.GetAxis("Jump") > 0.1f;
                case CONTROL_SHOOT:
                    return Input.GetAxis("Fire1") > 0.1f;
            }
        }
        // A non-human character, or an unknown control id, always reports the control as pressed.
        return true;
    }
    /*
     * Changes team.
     */
    public void setTeam(int team_)
    {
        team = team_;
    }
    /*
     * Hurts the character by a certain damage value and checks if they are dead.
     */
    public void hurt(int dmg_)
    {
        hp -= dmg_;
        if (hp <= 0)
        {
            hp = 0;
            die();              // DEATH HAS BEEN CALLED
        }
    }
    /*
     * Called when the character's health reaches zero.
     */
    public void die()
    {

    }
    /*
     * Movement of a character that is not controlled by a human.
     */
    public void aiMove()
    {

    }
    /*
     * Sets whether or not this character is in control by a human (false = AI)
     */
    public void setHuman(bool human_)
    {
        human = human_;
        if (human)
        {
            gm.GetComponent<CameraFX>().addPlayer(this.gameObject);
        }
    }
    /*
     * This is what checks for collisions w/ terrain, by checking the normal.
     * Technically, only one collision has to occur for onGround to be true, but it never hurts to double check.
     */
    void OnCollisionStay2D(Collision2D other_)
    {
        if (other_.gameObject.layer == 0)
        {
            foreach (ContactPoint2D c in other_.contacts)
            {
                // A surface counts as ground when the contact normal's y is above 1 - climbFactor.
                // Example: with climbFactor 0.5, a normal with y 0.6 counts and a near-vertical
                // wall does not.
                if (c.normal.y > 1 - climbFactor) // if player is pushing against something with a mostly exactly perpendicular normal it counts as ground
                {
                    onGround = true;
                    break;      // only break if onGround is found true
                }
            }
        }
    }
    /*
     * This creates a projectile and shoots it in the given direction.
     */
    public GameObject shoot(float angle_, float speed_)
    {
        // The shot spawns 0.5 units out along the aim angle so it does not start inside the
        // shooter.
        GameObject projectile = Instantiate(proj1, new Vector3(transform.position.x + Mathf.Cos(Mathf.Deg2Rad * angle_) * 0.5f,
            transform.position.y + Mathf.Sin(Mathf.Deg2Rad * angle_) * 0.5f, 1), Quaternion.Euler(new Vector3(0, 0, angle_)));
        // Proj.init runs before any forces are applied or the team is set.
        projectile.GetComponent<Proj>().init();
        Rigidbody2D rb2d = projectile.GetComponent<Rigidbody2D>();                  // cache rb2d for optimized performance

        rb2d.AddForce(new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle_) * speed_ * 100, Mathf.Sin(Mathf.Deg2Rad * angle_) * speed_ * 100));
        rb2d.velocity = new Vector2(rb2d.velocity.x + rb.velocity.x, rb2d.velocity.y + rb.velocity.y);    //Inherit my velocity

        projectile.GetComponent<Proj>().changeTeam(this);
        // Collision layers come from the team number, so team numbers must map to layers that
        // exist.
        projectile.layer = 8 + team;                // 8 is default Projectile layer (Team 0). 9 is Team 1, etc.

        shooterFX.addRecoilAnimation(speed_);

        return projectile;
    }
    /*
     * Returns the full team color, i.e. in color and offset.
     */
    public Color getColor()
    {
        return teamColor;
    }
}
