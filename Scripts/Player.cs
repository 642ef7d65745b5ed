/*
 * Drives the player character from Input System callbacks: walking, jumping with wall-jump and
 * double-jump variants, dashing, stomping breakable ground, pausing and quitting. Input handlers
 * change velocity directly, while FixedUpdate applies horizontal movement only when no timed loss
 * of control, water sinking or respawn is active. Collisions and triggers unlock abilities, count
 * collected snowflakes, and send the player back to the current checkpoint after an enemy hit or a
 * fall into water, where a tween carries the body before physics resumes. The static Instance and
 * the static TotalFlakes counter are set in Awake, which runs early so other scripts can rely on
 * them.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The -1 order makes Awake here run before default-order scripts such as Snowflake, so TotalFlakes
/// is reset to zero before each flake adds itself to it.
/// </summary>
[DefaultExecutionOrder(-1)]
public class Player : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 50;
    [SerializeField] private float jumpSpeed = 100;
    [SerializeField] private float dashSpeed = 150;
    [SerializeField] private float moveAnimationSpeed = 2;

    private Vector3 rightScale = Vector3.one;
    private Vector3 leftScale = new Vector3(-1, 1, 1);

    public static Player Instance;

    [SerializeField] private Rigidbody2D rigidbody;
    [SerializeField] private Animator animator;

    private bool explained;

    private bool hasDash;
    private bool hasWallJump;
    private bool hasStomp;
    private bool hasDoubleJump;

    [SerializeField] private CanvasGroup explainMessage;
    [SerializeField] private CanvasGroup dashMessage;
    [SerializeField] private CanvasGroup wallJumpMessage;
    [SerializeField] private CanvasGroup stompMessage;
    [SerializeField] private CanvasGroup doubleJumpMessage;

    private bool grounded;
    private bool jumpDown;
    private bool doubleJumped;
    private bool dashed;
    private GameObject ground;
    private bool dashDown;
    private bool stompDown;
    /// <summary>
    /// Seconds left during which FixedUpdate leaves velocity alone; a wall jump sets 0.2 and a dash
    /// 0.3, and FixedUpdate counts it down by the fixed timestep.
    /// </summary>
    private float lossOfControl;

    public bool UnderWater;
    public bool Respawning;

    private Vector2 moveInput;
    private bool facingLeft;

    private DampedFollow follower;
    [SerializeField] private Transform followTarget;
    [SerializeField] private FrontWall frontWall;
    public Checkpoint CurrentCheckpoint;

    [SerializeField] private AudioSource audio;
    [SerializeField] private AudioClip splashSound;
    [SerializeField] private AudioClip jumpSound;
    [SerializeField] private AudioClip dashSound;
    [SerializeField] private AudioClip[] pickupSounds;
    [SerializeField] private AudioClip[] footSounds;
    [SerializeField] private AudioClip[] hitSounds;
    private float footSoundTimer;

    [SerializeField] private ParticleSystem footFlakes;

    private int flakes;
    public static int TotalFlakes;
    [SerializeField] private TextMeshProUGUI flakesLabel;

    private void Awake()
    {
        TotalFlakes = 0;
        Instance = this;
        follower = Camera.main.GetComponent<DampedFollow>();
    }

    private void Start()
    {
        // Runs after every Awake, so TotalFlakes already includes all snowflakes loaded with the
        // scene.
        UpdateFlakesLabel();
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        if (Game.Paused) return;

        // The input is stored even while control is blocked, so FixedUpdate and TurnToMovement use
        // the latest direction once control returns.
        moveInput = context.ReadValue<Vector2>();
        if (lossOfControl > 0 || UnderWater || Respawning) return;

        follower.MoveInput = moveInput;

        animator.SetFloat("WalkSpeed", moveAnimationSpeed);
        animator.SetFloat("Walk", moveInput.x);

        TurnToMovement();
    }

    private void TurnToMovement()
    {
        if (facingLeft && moveInput.x > 0) FaceLeft(false);
        else if (!facingLeft && moveInput.x < 0) FaceLeft(true);
    }

    private void FaceLeft(bool left)
    {
        transform.localScale = left ? leftScale : rightScale;
        facingLeft = left;
    }

    public void OnJump(InputAction.CallbackContext context)
    {
        // Only the started and canceled phases pass; jumpDown then tracks whether the button is
        // held, so a repeated started without a cancel can't trigger another jump.
        if ((!context.started && !context.canceled) || Game.Paused || UnderWater || Respawning) return;

        if (context.started && !jumpDown)
        {
            if (grounded)
            {
                rigidbody.velocity = new Vector2(rigidbody.velocity.x, jumpSpeed);
                audio.PlayOneShot(jumpSound);
                footFlakes.Emit(20);
            }
            else if (hasWallJump && frontWall.IsTouching)
            {
                lossOfControl = 0.2f;
                // Pushes away from the wall: when facing left x is +50 with the default jumpSpeed
                // of 100, otherwise -50; the 0.2 s loss of control stops FixedUpdate from
                // overwriting that push with stick input.
                rigidbody.velocity = new Vector2(jumpSpeed * (facingLeft ? 0.5f : -0.5f), jumpSpeed * 1f);
                audio.PlayOneShot(jumpSound);
                FaceLeft(!facingLeft);
            }
            else if (hasDoubleJump && !doubleJumped)
            {
                doubleJumped = true;
                // Keeps 80% of the horizontal speed; doubleJumped stays true until FeetCollision
                // reports ground again.
                rigidbody.velocity = new Vector2(rigidbody.velocity.x * 0.8f, jumpSpeed);
                audio.PlayOneShot(jumpSound);
            }
        }

        jumpDown = context.started;
    }

    public void OnDash(InputAction.CallbackContext context)
    {
        if (Game.Paused || !hasDash || UnderWater || Respawning || dashed || !context.started) return;

        // Zero gravity and zero y velocity give a flat dash; FixedUpdate restores gravity when the
        // 0.3 s of lossOfControl run out.
        rigidbody.gravityScale = 0;
        lossOfControl = 0.3f;
        rigidbody.velocity = new Vector2(facingLeft ? -dashSpeed : dashSpeed, 0);
        audio.PlayOneShot(dashSound);
        animator.ResetTrigger("StopDash");
        animator.SetTrigger("Dash");

        if (grounded) footFlakes.Emit(20);

        // Cleared by OnCollisionEnter2D, so one dash is allowed per contact with any collider.
        dashed = true;
    }

    public void OnStomp(InputAction.CallbackContext context)
    {
        // Needs the ground object last reported by FeetCollision; leaving the ground does not
        // clear it, so the grounded check keeps a stale object from being stomped.
        if (!context.started || Game.Paused || !hasStomp || UnderWater || Respawning || !grounded || !ground) return;

        Breakable breakable = ground.GetComponent<Breakable>();
        if (breakable)
        {
            breakable.Break();
        }
    }

    public void OnPause(InputAction.CallbackContext context)
    {
        if (!context.started || !Game.Started) return;

        if (!Game.Paused)
        {
            // Game is running, pause it
            Game.Pause(true);
            return;
        }
        else
        {
            // Game is paused, resume it
            Game.Pause(false);
        }
    }

    public void OnQuit(InputAction.CallbackContext context)
    {
        if (!context.started) return;

        Game.QuitPressed();
    }

    private void UpdateFlakesLabel()
    {
        // With 3 of 10 collected the text becomes 3<size=-12> / 10</size>, which TextMeshPro rich
        // text renders with a smaller total.
        flakesLabel.text = $"{flakes}<size=-12> / {TotalFlakes}</size>";
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<Enemy>())
        {
            // hitSounds needs at least two clips: index 1 is the enemy hit, index 0 the landing
            // sound.
            audio.PlayOneShot(hitSounds[1]);
            Respawn();
        }

        dashed = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Powerup powerup = collision.GetComponent<Powerup>();
        // Disabling the component marks the pickup as taken, so a second contact before its
        // collider is off is ignored.
        if (!powerup || !powerup.enabled) return;

        powerup.Collect();
        powerup.enabled = false;

        switch (powerup.powerup)
        {
            case Powerups.Snowflake:
                flakes++;
                UpdateFlakesLabel();

                // The last flake plays clip 0, the ability pickup sound, and the others clip 2;
                // with TotalFlakes 10 the tenth pickup makes flakes 10 and picks index 0.
                audio.PlayOneShot(pickupSounds[flakes == TotalFlakes ? 0 : 2]);

                break;

            case Powerups.Dash:
                hasDash = true;

                // Each ability message is shown, then after the delay passed to DelayedActions its
                // alpha fades to 0 over one second with DOTween and it is deactivated.
                dashMessage.gameObject.SetActive(true);
                DelayedActions.Start(() =>
                {
                    dashMessage.DOFade(0, 1).OnComplete(() =>
                    {
                        dashMessage.gameObject.SetActive(false);
                    });
                }, 4);

                audio.PlayOneShot(pickupSounds[0]);

                break;

            case Powerups.WallJump:
                hasWallJump = true;

                wallJumpMessage.gameObject.SetActive(true);
                DelayedActions.Start(() =>
                {
                    wallJumpMessage.DOFade(0, 1).OnComplete(() =>
                    {
                        wallJumpMessage.gameObject.SetActive(false);
                    });
                }, 4);

                audio.PlayOneShot(pickupSounds[0]);

                break;

            case Powerups.Stomp:
                hasStomp = true;

                stompMessage.gameObject.SetActive(true);
                DelayedActions.Start(() =>
                {
                    stompMessage.DOFade(0, 1).OnComplete(() =>
                    {
                        stompMessage.gameObject.SetActive(false);
                    });
                }, 4);

                audio.PlayOneShot(pickupSounds[0]);

                break;

            case Powerups.DoubleJump:
                hasDoubleJump = true;

                doubleJumpMessage.gameObject.SetActive(true);
                DelayedActions.Start(() =>
                {
                    doubleJumpMessage.DOFade(0, 1).OnComplete(() =>
                    {
                        doubleJumpMessage.gameObject.SetActive(false);
                    });
                }, 4);

                audio.PlayOneShot(pickupSounds[0]);

                break;
        }
    }

    /// <summary>
    /// Called with entered false when the feet leave contact; then only grounded and the animator
    /// value change.
    /// </summary>
    public void FeetCollision(Collision2D collision, bool entered = true)
    {
        grounded = entered;
        animator.SetFloat("Grounded", grounded ? 1 : 0);

        if (grounded)
        {
            doubleJumped = false;
            ground = collision.gameObject;

            // Sound volume and flake burst scale with impact speed: at 75 units/s the volume is
            // 0.5 and 20 flakes are emitted, while 150 or more gives full volume and 40.
            float volume = Mathf.Clamp01(collision.relativeVelocity.magnitude / 150);
            audio.PlayOneShot(hitSounds[0], volume);
            footFlakes.Emit((int)(40 * volume));
        }
    }

    public void Submerged(Transform splash)
    {
        // Without this guard a second water contact would schedule another Respawn.
        if (UnderWater || Respawning) return;

        UnderWater = true;
        follower.Target = splash;

        rigidbody.gravityScale = 0;
        // Rescales the current velocity to length 30 in the same direction; FixedUpdate then damps
        // it by 5% each step while UnderWater.
        rigidbody.velocity = rigidbody.velocity.normalized * 30;

        DelayedActions.Start(Respawn, 1);

        audio.PlayOneShot(splashSound);
    }

    private void Respawn()
    {
        Respawning = true;
        UnderWater = false;

        // Kinematic mode lets the position tween move the body without gravity or collisions
        // acting on it.
        rigidbody.isKinematic = true;
        follower.Target = followTarget;

        // Requires CurrentCheckpoint to be set; the player appears at SpawnStart and glides to the
        // checkpoint over one second before Reactivate runs.
        transform.position = CurrentCheckpoint.SpawnStart.position;
        transform.DOMove(CurrentCheckpoint.transform.position, 1).OnComplete(Reactivate);
    }

    private void Reactivate()
    {
        // Retries every half second while paused, so physics does not resume under the pause
        // screen.
        if (Game.Paused)
        {
            DelayedActions.Start(Reactivate, 0.5f);
            return;
        }

        rigidbody.isKinematic = false;
        rigidbody.gravityScale = 1;
        Respawning = false;

        // The first reactivation shows the explanation message once, with the same fade-out as the
        // ability messages.
        if (!explained)
        {
            audio.PlayOneShot(pickupSounds[0]);
            explainMessage.gameObject.SetActive(true);
            DelayedActions.Start(() =>
            {
                explainMessage.DOFade(0, 1).OnComplete(() =>
                {
                    explainMessage.gameObject.SetActive(false);
                });
            }, 4);

            explained = true;
        }
    }

    private void FixedUpdate()
    {
        if (Game.Paused) return;

        if (lossOfControl > 0)
        {
            lossOfControl -= Time.fixedDeltaTime;

            // Reaching zero ends a dash or wall jump: gravity returns, facing follows the stored
            // input and StopDash is triggered, in the wall-jump case too.
            if (lossOfControl <= 0)
            {
                rigidbody.gravityScale = 1;
                TurnToMovement();

                animator.ResetTrigger("Dash");
                animator.SetTrigger("StopDash");
            }
        }
        else
        {
            if (grounded && moveInput.x != 0)
            {
                footSoundTimer -= Time.fixedDeltaTime;
                if (footSoundTimer <= 0)
                {
                    // Adding to the timer rather than assigning keeps leftover time, so steps land
                    // every 0.18 to 0.19 s.
                    footSoundTimer += Random.Range(0.18f, 0.19f);

                    // Integer Random.Range excludes 4, so indices 0 to 3 are used and footSounds
                    // needs at least four clips.
                    audio.PlayOneShot(footSounds[Random.Range(0, 4)]);
                    footFlakes.Emit(2);
                }
            }
        }

        if (UnderWater)
        {
            // Damping compounds: after 10 fixed steps the speed is about 0.6 of its value on
            // entry.
            rigidbody.velocity *= 0.95f;
            return;
        }

        if (Respawning || lossOfControl > 0) return;

        // Horizontal speed comes straight from input, full stick giving 50 units/s by default,
        // while vertical speed is left to physics.
        rigidbody.velocity = new Vector2(moveInput.x * moveSpeed, rigidbody.velocity.y);
    }
}
