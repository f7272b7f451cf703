/*
 * Runs the player's car for one run. Awake reads the chosen car, gun, speed, handling and steering
 * mode from PlayerPrefs. Update then raises moveSpeed toward a per-car cap, updates the distance
 * and score text, and moves the car forward while steering it sideways within x of -7 to 7. Nitro,
 * from the N key or the UI buttons, lifts the cap to 1.5 times the base and drains two fill bars,
 * which zombie kills refill. The trigger and collision handlers count kills, slow the car on
 * "Limit" contacts, and end the run on "Hurdle", "Traffic" or the truck passing the car. Once
 * isHit is set, Update and both nitro handlers return at once.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarController : MonoBehaviour
{
    /// <summary>
    /// GameController.GameOver is called on this object's component when the run ends.
    /// </summary>
    public GameObject gameController;
    /// <summary>
    /// Indexed by the "SelectedCar" pref; Awake activates only that entry, so the pref must be a
    /// valid index.
    /// </summary>
    public GameObject[] selectedCar;
    public GameObject[] carBodys;
    public float moveSpeed;
    public float turnSpeed;
    /// <summary>
    /// Base top speed from the car's speed pref. moveSpeed climbs to it, and to 1.5 times it while
    /// nitro is on.
    /// </summary>
    private float originalSpeed;
    public Image nosBar;
    public Image nosBar2;
    /// <summary>
    /// Update applies steering only while this is true, and Start sets it false.
    /// </summary>
    public bool isCarControl = false;
    /// <summary>
    /// Raw handling value, used for sideways sliding in steering mode 1. At handling 20 the car
    /// slides 20 * 0.5 = 10 units per second.
    /// </summary>
    public float turnSpeed_NewControl;
    public GameObject carBody;
    public GameObject zombieTruck;
    public AudioClip carHit_Side;
    public AudioClip carHit_Front;
    public AudioClip[] carHit_Zombie;
    public AudioSource audioSource;
    public Toggle buttonToggle;

    private bool right = false;
    private bool left = false;
    public Text score;
    public Text speed;
    public Text distance;
    public Text zombiekilled;
    private Vector3 startPos;
    public float distanceCovered;
    public GameObject[] nosEffect;
    private bool isNosOn = false;
    public Toggle controllToggle;
    /// <summary>
    /// Position written back each frame in steering mode 1. Its x persists between frames as the
    /// car's lane offset.
    /// </summary>
    Vector3 steerPosition;
    public GameObject steer_Buttons;
    public GameObject steer_Accelorometer;
    /// <summary>
    /// Roll angle, in degrees, that the visible car body leans toward.
    /// </summary>
    public float target;
    public bool isHit;

    void Awake()
    {
        selectedCar[PlayerPrefs.GetInt("SelectedCar", 0)].SetActive(true);
        // Reaches the gun holder through four nested first children, then enables the child picked
        // by the "SelectedGun" pref.
        selectedCar[PlayerPrefs.GetInt("SelectedCar", 0)].transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(PlayerPrefs.GetInt("SelectedGun", 0)).gameObject.SetActive(true);
        CALROLINGlobalVariables.User_Bullets = 500;
        // Only values 0 to 3 set the stats. Any other value leaves originalSpeed at 0, so the
        // acceleration checks never pass.
        if(PlayerPrefs.GetInt("SelectedCar") == 0)
        {
            originalSpeed = PlayerPrefs.GetInt("Car1Speed");
            // Button turning uses turnSpeed / 1.5. Handling 30 gives 45, which turns the car 30
            // degrees per second.
            turnSpeed = PlayerPrefs.GetInt("Car1Handling") + 15;
            turnSpeed_NewControl = PlayerPrefs.GetInt("Car1Handling");
        }
        else if (PlayerPrefs.GetInt("SelectedCar") == 1)
        {
            originalSpeed = PlayerPrefs.GetInt("Car2Speed");
            turnSpeed = PlayerPrefs.GetInt("Car2Handling") + 15;
            turnSpeed_NewControl = PlayerPrefs.GetInt("Car2Handling");
        }
        else if (PlayerPrefs.GetInt("SelectedCar") == 2)
        {
            originalSpeed = PlayerPrefs.GetInt("Car3Speed");
            turnSpeed = PlayerPrefs.GetInt("Car3Handling") + 15;
            turnSpeed_NewControl = PlayerPrefs.GetInt("Car3Handling");
        }
        else if (PlayerPrefs.GetInt("SelectedCar") == 3)
        {
            originalSpeed = PlayerPrefs.GetInt("Car4Speed");
            turnSpeed = PlayerPrefs.GetInt("Car4Handling") + 15;
            turnSpeed_NewControl = PlayerPrefs.GetInt("Car4Handling");
        }
        if (PlayerPrefs.GetInt("Steer") == 1)
        {
            steer_Buttons.SetActive(false);
            steer_Accelorometer.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Steer") == 0)
        {
            steer_Buttons.SetActive(true);
            steer_Accelorometer.SetActive(false);
        }
    }
    void Start()
    {
        isHit = false;
        isCarControl = false;
        // Seeds the sideways position so the first mode 1 move starts from where the car spawned.
        steerPosition = transform.position;
        startPos = transform.position;
        target = 0;
        // Resets the run counters kept in PlayerPrefs; the kill text shows the new zero.
        PlayerPrefs.SetInt("ZombieKill", 0);
        PlayerPrefs.SetInt("Time", 120);
        PlayerPrefs.SetInt("Distance", 0);
        zombiekilled.text = "" + PlayerPrefs.GetInt("ZombieKill");
        moveSpeed = 0;
        gameObject.transform.GetChild(0).gameObject.GetComponent<AudioSource>().pitch = 1;
    }
    void Update()
    {
        if (isHit)
            return;
        // Distance is the straight-line gap from the start divided by 2000, and the score
        // multiplies it back. So 3000 units shows "1.50" and a score of 3000.
        distanceCovered = Vector3.Distance(startPos, transform.position) / 2000;
        distance.text = "" + distanceCovered.ToString("F");
        score.text = "" + (int)(distanceCovered * 2000);
        // Accelerates at 15 per second up to the base speed. Engine pitch is speed / 100 + 1, so a
        // speed of 50 gives pitch 1.5.
        if (moveSpeed < originalSpeed)
        {
            moveSpeed += (15 * Time.deltaTime);
            gameObject.transform.GetChild(PlayerPrefs.GetInt("SelectedCar", 0)).gameObject.GetComponent<AudioSource>().pitch = ((moveSpeed / 100) + 1f);
        }
        // With nitro on, the cap becomes 1.5 times the base, so a base of 60 allows 90. Below the
        // base both blocks add 15 per second, doubling the acceleration.
        if (isNosOn)
        {
            if (moveSpeed < originalSpeed * 1.5f)
            {
                moveSpeed += (15 * Time.deltaTime);
                gameObject.transform.GetChild(PlayerPrefs.GetInt("SelectedCar", 0)).gameObject.GetComponent<AudioSource>().pitch = ((moveSpeed / 100) + 1f);
            }
        }
        else
        {
            // After nitro ends, speed decays at 10 per second until it is within 1 of the base.
            if (!isNosOn && moveSpeed > originalSpeed + 1)
            {
                moveSpeed -= (10 * Time.deltaTime);
                gameObject.transform.GetChild(PlayerPrefs.GetInt("SelectedCar", 0)).gameObject.GetComponent<AudioSource>().pitch = ((moveSpeed / 100) + 1f);
            }
        }
        speed.text = (int)moveSpeed + "";
        // The drain is 0.3 per second, so a full bar lasts about 3.3 seconds at any frame rate.
        if (nosEffect[PlayerPrefs.GetInt("SelectedCar")].activeInHierarchy && nosBar.fillAmount > 0 && nosBar2.fillAmount > 0 && isNosOn)
        {
            nosBar.fillAmount -= 0.3f * Time.deltaTime;
            nosBar2.fillAmount -= 0.3f * Time.deltaTime;
        }
        else if (nosBar.fillAmount < 0.01f && nosBar2.fillAmount < 0.01f && isNosOn)
        {
            // Image.fillAmount cannot go below 0. Once both bars drain to 0, the drain branch
            // fails and this branch turns nitro off.
            NosButton_Released();
        }
        // The N key mirrors the nitro button: held means on, released means off.
        if (Input.GetKeyDown(KeyCode.N))
        {
            NosButton_Pressed();
        }
        else if (Input.GetKeyUp(KeyCode.N))
        {
            NosButton_Released();
        }
        // The truck ahead of the car ends the run once: CarHit_GameOver sets isHit, which stops
        // Update from the next frame on.
        if (zombieTruck.transform.position.z > transform.position.z)
        {
            CarHit_GameOver();
        }
        // Mode 0 yaws the car and drives along its own facing. Mode 1 keeps the yaw at zero and
        // slides the car along x.
        if (PlayerPrefs.GetInt("Steer") == 0)
        {
            // Translate works in local space, so any yaw set below bends the forward path.
            transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
            if (isCarControl)
            {
                if (PlayerPrefs.GetInt("Steer") == 1)
                {
                    if (transform.rotation.y < 10)
                    {
                        if (transform.rotation.y > -10)
                        {
                            if (Input.acceleration.x > 0.05f)
                                transform.Rotate(Vector3.up, (turnSpeed / 3) * Time.deltaTime);
                            else if (Input.acceleration.x < -0.05f)
                                transform.Rotate(Vector3.up, -(turnSpeed / 3) * Time.deltaTime);
                            else
                                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, 0, transform.rotation.z), 0.5f);
                            target = Input.acceleration.x * -10;
                        }
                    }
                }

                // Eases the body's roll toward target by a factor of 20 * deltaTime each frame.
                // The car's transform itself is not rolled.
                carBodys[PlayerPrefs.GetInt("SelectedCar", 0)].transform.localEulerAngles = new Vector3(carBodys[PlayerPrefs.GetInt("SelectedCar", 0)].transform.localEulerAngles.x, carBodys[PlayerPrefs.GetInt("SelectedCar", 0)].transform.localEulerAngles.y,
                         Mathf.LerpAngle(carBodys[PlayerPrefs.GetInt("SelectedCar", 0)].transform.localEulerAngles.z, target, 20 * Time.deltaTime));
                // Left wins when both inputs are held. With no input and mode not 1, the yaw is
                // slerped halfway back to zero each frame.
                if (Input.GetKey(KeyCode.LeftArrow) || left)
                {
                    transform.Rotate(Vector3.up, -(turnSpeed / 1.5f) * Time.deltaTime);
                    target = 3;
                }
                else if (Input.GetKey(KeyCode.RightArrow) || right)
                {
                    transform.Rotate(Vector3.up, (turnSpeed / 1.5f) * Time.deltaTime);
                    target = -3;
                }
                else if (!left && !right && PlayerPrefs.GetInt("Steer") != 1)
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, 0, transform.rotation.z), 0.5f);

                // At the edge the car is pinned to x = 7 or -7 and its yaw is halved toward zero,
                // so it stops heading off the road.
                if (transform.position.x > 7)
                {
                    transform.position = new Vector3(7, transform.position.y, transform.position.z);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, 0, transform.rotation.z), 0.5f);
                }
                else if (transform.position.x < -7)
                {
                    transform.position = new Vector3(-7, transform.position.y, transform.position.z);
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.rotation.x, 0, transform.rotation.z), 0.5f);
                }
            }
        }
        else if (PlayerPrefs.GetInt("Steer") == 1)
        {
           
            transform.Translate(0, 0, moveSpeed * Time.deltaTime);
            if (isCarControl)
            {
                if (PlayerPrefs.GetInt("Steer") == 1)
                {
                    if (transform.rotation.y < 15)
                    {
                        if (transform.rotation.y > -15)
                        {
                            // steerPosition carries the sideways x between frames. y and z are
                            // refreshed from the transform before every write, so forward motion
                            // is kept.
                            steerPosition.x += 10 * Time.deltaTime * Input.acceleration.x * 3;
                            steerPosition.y = transform.position.y;
                            steerPosition.z = transform.position.z;
                            transform.position = steerPosition;
                            // A tilt of 0.2 slides the car 10 * 3 * 0.2 = 6 units per second, and
                            // the body leans -2 degrees.
                            target = Input.acceleration.x * -10;
                        }
                    }
                }
                // Yaw is forced to zero each frame, so the local-forward Translate stays along
                // world z.
                transform.rotation = Quaternion.Euler(0, 0, 0);
                carBodys[PlayerPrefs.GetInt("SelectedCar", 0)].transform.localEulerAngles = new Vector3(carBodys[PlayerPrefs.GetInt("SelectedCar", 0)].transform.localEulerAngles.x, carBodys[PlayerPrefs.GetInt("SelectedCar", 0)].transform.localEulerAngles.y,
                         Mathf.LerpAngle(carBodys[PlayerPrefs.GetInt("SelectedCar", 0)].transform.localEulerAngles.z, target, 20 * Time.deltaTime));
                if (Input.GetKey(KeyCode.LeftArrow) || left)
                {
                    // Buttons and arrows slide the car at half the raw handling and lean the body
                    // 5 degrees toward the turn.
                    steerPosition.x -= (turnSpeed_NewControl * Time.deltaTime) * 0.5f;
                    steerPosition.y = transform.position.y;
                    steerPosition.z = transform.position.z;
                    transform.position = steerPosition;
                    target = 5;
                }
                else if (Input.GetKey(KeyCode.RightArrow) || right)
                {
                    steerPosition.x += (turnSpeed_NewControl * Time.deltaTime) * 0.5f;
                    steerPosition.y = transform.position.y;
                    steerPosition.z = transform.position.z;
                    transform.position = steerPosition;
                    target = -5;
                }
                // This clamp writes steerPosition.x as well as the position, so the next frame's
                // sideways move starts from the edge and not from beyond it.
                if (transform.position.x > 7)
                {
                    steerPosition.x = 7;
                    steerPosition.z = transform.position.z;
                    transform.position = steerPosition;
                }
                else if (transform.position.x < -7)
                {
                    steerPosition.x = -7;
                    steerPosition.z = transform.position.z;
                    transform.position = steerPosition;
                }
            }
        }

    }

    /// <summary>
    /// Pointer enter and exit handlers set hold flags, which Update reads every frame until the
    /// matching exit clears them.
    /// </summary>
    public void RightButtonEnter()
    {
        right = true;
    }
    public void LeftButtonEnter()
    {
        left = true;
    }
    /// <summary>
    /// Clearing target lets the body's lean ease back to level.
    /// </summary>
    public void RightButtonExit()
    {
        right = false;
        target = 0;
    }
    public void LeftButtonExit()
    {
        left = false;
        target = 0;
    }
    /// <summary>
    /// Nitro starts only if both bars have some fill. It also tells the main camera's CameraFollow
    /// that nitro is on.
    /// </summary>
    public void NosButton_Pressed()
    {
        if (isHit)
            return;
        if (nosBar.fillAmount > 0 && nosBar2.fillAmount > 0)
        {
            isNosOn = true;
            nosEffect[PlayerPrefs.GetInt("SelectedCar")].SetActive(true);
            Camera.main.GetComponent<CameraFollow>().isNosPressed = true;
        }
    }
    public void NosButton_Released()
    {
        if (isHit)
            return;
        // Clears nitro even if it was already off, so callers need not check the state first.
        isNosOn = false;
        nosEffect[PlayerPrefs.GetInt("SelectedCar")].SetActive(false);
        Camera.main.GetComponent<CameraFollow>().isNosPressed = false;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Limit")
        {
            audioSource.PlayOneShot(carHit_Side);
            // A side scrape costs 10 speed and ends nitro; normal acceleration then wins the speed
            // back at 15 per second.
            moveSpeed -= 10;
            NosButton_Released();
            gameObject.transform.GetChild(PlayerPrefs.GetInt("SelectedCar", 0)).gameObject.GetComponent<AudioSource>().pitch = ((moveSpeed / 100) + 1f);
        }
        if (col.gameObject.tag == "Zombie")
        {
            // A zombie counts once. It is marked isHit at once, so later contacts with it are
            // ignored.
            if (!col.gameObject.GetComponent<ZombieController>().isHit)
            {
                PlayerPrefs.SetInt("ZombieKill", PlayerPrefs.GetInt("ZombieKill") + 1);
                zombiekilled.text = "" + PlayerPrefs.GetInt("ZombieKill");
                // Each kill refills both bars by 0.1 while both are below 1. A bar at 0.95 is
                // clamped to 1.
                if (nosBar.fillAmount < 1 && nosBar2.fillAmount < 1)
                {
                    nosBar.fillAmount += 0.1f;
                    nosBar2.fillAmount += 0.1f;
                }
                col.gameObject.GetComponent<ZombieController>().isHit = true;

                // Enables the zombie's second child and flattens its first child to 0.2 of its
                // height.
                col.gameObject.transform.GetChild(1).gameObject.SetActive(true);
                // The integer Random.Range excludes its upper bound, so any clip index can be
                // picked.
                audioSource.PlayOneShot(carHit_Zombie[Random.Range(0,carHit_Zombie.Length)]);
                col.gameObject.transform.GetChild(0).transform.localScale = new Vector3(1f, 0.2f, 1f);
            }
        }
    }

    public void CarHit_GameOver()
    {
        // Setting this first makes Update and the nitro handlers do nothing from now on.
        isHit = true;
        gameObject.transform.GetChild(PlayerPrefs.GetInt("SelectedCar", 0)).gameObject.GetComponent<AudioSource>().Stop();
        gameController.GetComponent<GameController>().GameOver();
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Hurdle")
        {
            audioSource.PlayOneShot(carHit_Front);
            CarHit_GameOver();
        }
        else if(col.gameObject.tag == "Traffic")
        {
            audioSource.PlayOneShot(carHit_Front);
            // "Traffic" also sets CALROLINGlobalVariables.CarCollided before the shared game-over
            // steps.
            CALROLINGlobalVariables.CarCollided = true;
            CarHit_GameOver();
        }
    }    
}
