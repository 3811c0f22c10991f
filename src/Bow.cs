/*
 * Aims and fires the player's bow from CnControls joystick input. Each unpaused frame Update reads
 * the stick, flips the sprite and the player animator, draws an aim line and the bent string with
 * two LineRenderers, and poses the bow and hands either along the aim or at a resting pose.
 * touching is called on press and release. A release fires a normal, frost or super arrow along
 * the inverted stick direction, uses up counters on PlayerController and bufController, and then
 * KillCD stops aiming for 0.3 seconds. While the five-second ultimate runs, each press fires a
 * normal arrow instead.
 */
using CnControls;
using System.Collections;
using UnityEngine;

public class Bow : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it points at the most recently started instance.
    /// </summary>
    public static Bow bow;

    [SerializeField]
    private GameObject BowPrefab;
    [SerializeField]
    private GameObject point1;
    [SerializeField]
    private GameObject point2;
    [SerializeField]
    private GameObject BowMiddleString;
    [SerializeField]
    private GameObject Indicator;

    public GameObject arrow;
    public GameObject frostArrow;
    public GameObject superArrow;
    private LineRenderer ArrowLinerenderer;
    private LineRenderer BowLinerenderer;
    
    /// <summary>
    /// True between a press and a release of the fire control; facing flips, the drawn hand pose
    /// and the ultimate shot all require it.
    /// </summary>
    bool triggering;   
    /// <summary>
    /// False for 0.3 seconds after each release shot; meanwhile Update zeroes direction, which
    /// sends the bow back to its resting pose.
    /// </summary>
    bool canShoot;
    /// @cond
    [Header("Body Parts")]
    public GameObject LeftHand;
    public GameObject MiddleHand;
    public GameObject IdleHand;
    /// <summary>
    /// True while the ultimate runs; it blocks release shots and makes each press fire.
    /// </summary>
    public bool ultaBowGunActive;

    [Header("GUI")]
    public GameObject ultimateImage; // Ульта, если 10 / 10 убийств
    /// @endcond
    private Vector3 direction = Vector3.zero;

    void Start()
    {
        bow = this;
        ultaBowGunActive = false;
        canShoot = true;

        BowPrefab.SetActive(true);
        direction = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
        // The aim line uses a renderer added to this object at runtime, while the string uses the
        // renderer already on BowPrefab with three points.
        ArrowLinerenderer = gameObject.AddComponent<LineRenderer>();
        BowLinerenderer = BowPrefab.GetComponent<LineRenderer>();
        ArrowLinerenderer.positionCount = 2;
        ArrowLinerenderer.startWidth = 0.1f;
        ArrowLinerenderer.sortingOrder = 4;
        ArrowLinerenderer.material = Resources.Load("Materials/arrow") as Material;
        BowLinerenderer.positionCount = 3;
        triggering = false;
    }

    void Update()
    {
        if (PauseGame.Pause)
        {
            return;
        }

        if (canShoot)
        {
            direction = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
            // Facing changes only while triggering and with x strictly inside (-1, 1), so a stick
            // pushed fully sideways keeps the current facing; the left turn also needs y below
            // 0.9.
            if (direction.x > 0f && triggering && direction.x < 1f)
            {
                GetComponent<SpriteRenderer>().flipX = false;
                GameManager.Player.GetComponent<Animator>().SetBool("left", true);
            }
            else if (direction.x < 0f && triggering && direction.x > -1f && direction.y < 0.9f)
            {
                GetComponent<SpriteRenderer>().flipX = true;
                GameManager.Player.GetComponent<Animator>().SetBool("left", false);
            }
        }
        else direction = Vector3.zero;

        // The aim points opposite the stick, slingshot style: a stick at (-0.5, 0) aims at (0.5,
        // 0). The shot force in touching uses this inverted vector.
        direction = direction * -1;

        ArrowLinerenderer.SetPosition(0, BowPrefab.transform.position);
        // The aim line is twice the stick deflection, so full deflection draws it 2 units long.
        ArrowLinerenderer.SetPosition(1, BowPrefab.transform.position + direction * 2);

        BowLinerenderer.SetPosition(0, point1.transform.position);
        // The string's middle is pulled back a third of the aim: for direction (0.6, 0) it sits at
        // (-0.2, 0) from BowMiddleString.
        BowLinerenderer.SetPosition(1, BowMiddleString.transform.position + direction * -1 / 3);
        BowLinerenderer.SetPosition(2, point2.transform.position);

        if (triggering && direction != Vector3.zero)
        {
            MiddleHand.SetActive(true);
            // The drawing hand sits half the aim back, at (-0.3, 0) for direction (0.6, 0).
            MiddleHand.transform.position = BowMiddleString.transform.position + direction * -1f / 2f;
            if (GetComponent<SpriteRenderer>().flipX == false)
            {
            MiddleHand.GetComponent<SpriteRenderer>().flipX = false;
            LeftHand.SetActive(true);
            IdleHand.SetActive(false);
            }
            else if (GetComponent<SpriteRenderer>().flipX == true)
            {
            MiddleHand.GetComponent<SpriteRenderer>().flipX = true;
            LeftHand.SetActive(true);
            IdleHand.SetActive(false);
            }

            // The bow turns to the aim angle about z and sits 5 local units out along the unit aim
            // vector.
            float teta = Mathf.Atan2(direction.normalized.y, direction.normalized.x) * Mathf.Rad2Deg;
            BowPrefab.transform.rotation = Quaternion.AngleAxis(teta, Vector3.forward);
            BowPrefab.transform.localPosition = new Vector3(direction.normalized.x * 5f, direction.normalized.y * 5f);
        }
        else if (GetComponent<SpriteRenderer>().flipX == false && !triggering && direction == Vector3.zero)
        {
            MiddleHand.SetActive(false);
            LeftHand.SetActive(false);
            IdleHand.SetActive(true);
            BowPrefab.transform.localPosition = new Vector3(0.42f, -1.57f, -0.566f);
            BowPrefab.transform.rotation = Quaternion.Euler(0, 0, -130f);
        }
        else if (GetComponent<SpriteRenderer>().flipX == true && !triggering && direction == Vector3.zero)
        {
            MiddleHand.SetActive(false);
            LeftHand.SetActive(false);
            IdleHand.SetActive(true);
            BowPrefab.transform.localPosition = new Vector3(-0.05f, -1.57f, -0.566f);
            BowPrefab.transform.rotation = Quaternion.Euler(0, 0, -60f);
        }

        // Setting ultaBowGunActive in the same frame starts the timer only once, and UltaTimer's
        // reset of killsInARow stops it from starting again.
        if (PlayerController.killsInARow >= 10 && !ultaBowGunActive && PlayerPrefs.GetInt("shop_ultimate") == 1)
        {
            ultimateImage.SetActive(true);
            StartCoroutine(UltaTimer());
            ultaBowGunActive = true;
        }
    }

    /// <summary>
    /// Gets true on press and false on release. A release clears triggering even during cooldown,
    /// but the sound and any shot need canShoot.
    /// </summary>
    public void touching(bool isTouching)
    {
        if (!isTouching)
        {
            triggering = false;
        }
        if (canShoot)
        {
            AudioManager.audioManager.PlaySound("triggeringSound");
        if (isTouching)
        {
            triggering = true;
            /// @cond
            if (ultaBowGunActive == true && PlayerPrefs.GetInt("shop_ultimate") == 1 && direction != Vector3.zero)
            {
                float a = Mathf.Atan2(direction.normalized.y, direction.normalized.x) * Mathf.Rad2Deg;
                AudioManager.audioManager.PlaySound("shotSound");
                GameObject arrow_ = Instantiate(arrow, BowPrefab.transform.position, Quaternion.AngleAxis(a, Vector3.forward));
                arrow_.GetComponent<Rigidbody2D>().AddForce(direction * 850);
                GameManager.MainCamera.SendMessage("StartingShake2", 0.4f);
            }
            /// @endcond
        }
        else if (ultaBowGunActive == false && direction != Vector3.zero)
        {
            triggering = false;
            float teta = Mathf.Atan2(direction.normalized.y, direction.normalized.x) * Mathf.Rad2Deg;

                // The super arrow comes first, then frost, then normal. The super arrow needs
                // stock and the activation flag, and the flag is cleared after every super shot.
                if (PlayerController.superArrow > 0 && bufController.superArrowActivated)
                {
                AudioManager.audioManager.PlaySound("shotSound");
                AudioManager.audioManager.PlaySound("superArrowSound");
                GameObject superArrow_ = Instantiate(superArrow, BowPrefab.transform.position, Quaternion.AngleAxis(teta, Vector3.forward));
                superArrow_.GetComponent<Rigidbody2D>().AddForce(direction * 850);
                bufController.superArrowActivated = false;
                PlayerController.superArrow--;
                    if (PlayerController.superArrow <= 0)
                    {
                        bufController.haveSuperArrow = false;
                    }
                // Camera shake strength is 5 for a super arrow, 1 for the others and 0.4 for
                // ultimate shots.
                GameManager.MainCamera.SendMessage("StartingShake2", 5f);
                // Zeroing the aim means a repeat release before the next Update finds no direction
                // and fires nothing.
                direction = Vector3.zero;
                StartCoroutine(KillCD());
                }
                else if (PlayerController.frostArrow && bufController.frostArrowCount != 0)
                {
                AudioManager.audioManager.PlaySound("frostShotSound");
                GameObject frostArrow_ = Instantiate(frostArrow, BowPrefab.transform.position, Quaternion.AngleAxis(teta, Vector3.forward));
                frostArrow_.GetComponent<Rigidbody2D>().AddForce(direction * 850);
                GameManager.MainCamera.SendMessage("StartingShake2", 1);
        bufController.frostArrowCount--;
                // When the frost stock reaches zero, both frost flags are cleared, so later
                // releases fall through to normal arrows.
                if (bufController.frostArrowCount <= 0)
                {   
                    PlayerController.frostArrow = false;
                    bufController.haveFrostArrow = false;
                }
                direction = Vector3.zero;
                StartCoroutine(KillCD());
                }

                else
                {
                AudioManager.audioManager.PlaySound("shotSound");
                GameObject arrow_ = Instantiate(arrow, BowPrefab.transform.position, Quaternion.AngleAxis(teta, Vector3.forward));
                arrow_.GetComponent<Rigidbody2D>().AddForce(direction * 850);
                GameManager.MainCamera.SendMessage("StartingShake2", 1);
                direction = Vector3.zero;
                StartCoroutine(KillCD());
                }
        }
        }
    }

    public void PlayTriggeringSound()
    {
        // Plays the triggering cue without touching aim or firing state.
        AudioManager.audioManager.PlaySound("triggeringSound");
    }

    /// @cond
    IEnumerator UltaTimer() // таймер действия ульты бури стрел
    {
        // After five seconds the icon is hidden, the ultimate ends and the kill streak resets to
        // zero.
        yield return new WaitForSeconds(5f);
        ultimateImage.SetActive(false);
        ultaBowGunActive = false;
        PlayerController.killsInARow = 0;
    }
    /// @endcond
    IEnumerator KillCD()
    {
        // StartCoroutine runs up to the first yield at once, so canShoot is already false before
        // touching returns; the indicator spawns at a fixed world position.
        canShoot = false;
        Instantiate(Indicator, new Vector3(0.1f, -2.7f, 40f), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        canShoot = true;
    }

    /// <summary>
    /// Sets the triggering.
    /// </summary>
    /// <param name="_triggering">If set to <c>true</c> _triggering.</param>
    public void SetTriggering(bool _triggering)
    {
        // Unlike touching, this only sets the flag, with no sound and no shot.
        triggering = _triggering;
    }
}
