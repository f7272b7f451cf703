/*
 * Runs one play session. At start it reads stored settings to choose timed hurdles or the
 * SpawnTraffic component, the active environment and its ground material, and the game mode:
 * endless, a 120-second countdown, or a randomly picked mission. Timed modes and missions share
 * the stored "Time" value. TimeTrail counts it down once a second and ends the run at zero.
 * GameOver fills the result screen, saves high scores and cash to PlayerPrefs and posts a score
 * for modes 1 and 2. One second later GameOverPopUp freezes time. Firing draws on a shared bullet
 * count and on a flag set by the on-screen fire button.
 */
using UnityEngine;

using UnityEngine.UI;

using BestHTTP;

public class GameController : MonoBehaviour
{

    public GameObject car;
    Vector3 startPos;

    public GameObject[] hurdles;
    public GameObject[] zombies;

    public GameObject[] enviorments;

    public Material[] enviormentGroundMaterial;
    public GameObject[] track1;
    public GameObject[] track2;

    public GameObject bulletPrefab;
    public Transform[] bulletPlaceHolder;

    public AudioClip bulletSound;
    public AudioSource audioSource;

    public Text timer;
    public GameObject timerIcon;

    /// <summary>
    /// Set by GameOver and cleared by GameOverPopUp. While it is true, Update pushes the detached
    /// camera forward.
    /// </summary>
    bool isHit_GameOver = false;

    public GameObject cameraFollwer;
    public GameObject gameOverScreen;

    public GameObject playAgainButton;
    public GameObject menuButton;

    public GameObject missionStatusText;

    public Text totalScore;
    public Text totalZombiesKill;
    public Text totalDistanceText;
    public Text totalCashText;

    public GameObject highScore;

    int totalCash;

    /// <summary>
    /// Step of the hurdle schedule in traffic mode 1. ChangeHurdleRate reads it to choose the next
    /// spawn interval and increments it on each call.
    /// </summary>
    int HurdleRate = 0;
    int rand;

    public Text missionLabel;

    /// <summary>
    /// Mission chosen by GetRandomMission, from 1 to 3. MissionTextLabel reads it again to start
    /// the timer, and GameOver reads it to judge the result against the targets below.
    /// </summary>
    int randMission;
    int killZombies;
    int inTime;
    int distanceSurvived;

    void Start ()
    {

        HurdleRate = 0;
        isHit_GameOver = false;

        // Traffic mode 1 disables SpawnTraffic and uses timed hurdles instead: the first hurdle
        // comes after 5 s, then one every 4 s, and the rate is first raised after 30 s. Values
        // other than 1 or 2 leave the component as the scene set it.
        if (PlayerPrefs.GetInt("TrafficMode") == 1)
        {
            car.GetComponent<SpawnTraffic>().enabled = false;
            InvokeRepeating("GenerateHurdle", 5, 4);
            Invoke("ChangeHurdleRate", 30);
        }
        else if (PlayerPrefs.GetInt("TrafficMode") == 2)
        {
            car.GetComponent<SpawnTraffic>().enabled = true;
        }

        startPos = car.transform.position;

        GameModes();

        // Environment 1 uses ground material 0, while environments 2 and 3 both use material 1.
        // Any other stored value leaves the scene's environments and track materials unchanged.
        if (PlayerPrefs.GetInt("Enviorment") == 1)
        {
            enviorments[0].SetActive(true);
            enviorments[1].SetActive(false);
            enviorments[2].SetActive(false);
            track1[0].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[0];
            track1[1].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[0];
            track2[0].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[0];
            track2[1].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[0];
        }
        else if (PlayerPrefs.GetInt("Enviorment") == 2)
        {
            enviorments[0].SetActive(false);
            enviorments[1].SetActive(true);
            enviorments[2].SetActive(false);
            track1[0].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[1];
            track1[1].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[1];
            track2[0].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[1];
            track2[1].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[1];
        }
        else if (PlayerPrefs.GetInt("Enviorment") == 3)
        {
            enviorments[0].SetActive(false);
            enviorments[1].SetActive(false);
            enviorments[2].SetActive(true);
            track1[0].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[1];
            track1[1].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[1];
            track2[0].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[1];
            track2[1].GetComponent<MeshRenderer>().material = enviormentGroundMaterial[1];
        }
    }

    void Update ()
    {

        // While the flag set by FireDown stays true, Fire runs once per frame until FireUp clears
        // it or bullets run out. The Space key fires once per release.
        if (Input.GetKeyUp(KeyCode.Space) || CALROLINGlobalVariables.fireBullet)
        {
            Fire();
        }

        if (isHit_GameOver)
        {
            // GameOver has unparented the camera, so this moves it on its own by 1.5 units per
            // frame along its forward axis until GameOverPopUp clears the flag.
            cameraFollwer.transform.Translate(Vector3.forward * 1.5f);
        }
    }

    public Text[] bulletLeft;
    /// <summary>
    /// Runs after Update, so both counters show the bullet count after any shot fired this frame.
    /// </summary>
    private void LateUpdate()
    {
        bulletLeft[0].text = "" + CALROLINGlobalVariables.User_Bullets;
        bulletLeft[1].text = "" + CALROLINGlobalVariables.User_Bullets;
    }

    public void GameModes()
    {
        // Mode 1 is endless and has no timer. Mode 2 counts down from 120 seconds. Mode 3 picks a
        // mission, and any timer it has starts only when MissionTextLabel hides the goal 5 seconds
        // later.
        if(PlayerPrefs.GetInt("GameMode") == 1)
        {
            timer.gameObject.SetActive(false);
            timerIcon.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("GameMode") == 2)
        {
            // The stored Time is set before TimeTrail first runs after 1 s, so the first tick
            // shows 119.
            InvokeRepeating("TimeTrail", 1, 1);
            PlayerPrefs.SetInt("Time", 120);
            timerIcon.SetActive(true);
            timer.gameObject.SetActive(true);
            timer.text = PlayerPrefs.GetInt("Time", 0) + "";
        }
        else if(PlayerPrefs.GetInt("GameMode") == 3)
        {
            GetRandomMission();
            if(randMission == 1)
            {
                //Kill Mission
                killZombies = 20 * (PlayerPrefs.GetInt("Mission1Played"));
                // Targets grow with the stored play count: with Mission1Played at 2 the goal is 40
                // kills in 60 seconds.
                inTime = 30 * (PlayerPrefs.GetInt("Mission1Played"));

                missionLabel.gameObject.SetActive(true);
                missionLabel.text = "Kill " + killZombies + " in " + inTime + " seconds.";
                Invoke("MissionTextLabel",5);

            }
            else if(randMission == 2)
            {
                // With Mission2Played at 1 this is 35 + 12 = 47 seconds.
                inTime = 35 + (12 * (PlayerPrefs.GetInt("Mission2Played")));

                missionLabel.gameObject.SetActive(true);
                missionLabel.text = "Survive "+ inTime +" seconds in the game.";
                Invoke("MissionTextLabel", 5);
                //Survival Mission
            }
            else if (randMission == 3)
            {
                //Distance Mission
                distanceSurvived = (int)(2 + (1.5f * (PlayerPrefs.GetInt("Mission3Played"))));

                // The distance goal was truncated to whole km: with Mission3Played at 3, 2 + 4.5 =
                // 6.5 becomes 6.
                missionLabel.gameObject.SetActive(true);
                missionLabel.text = "Cover " + distanceSurvived + " KM.";
                Invoke("MissionTextLabel", 5);
            }

        }
    }

    /// <summary>
    /// Runs 5 seconds after the goal is shown and hides the label. For kill and survival missions
    /// it also starts the countdown from inTime. Distance missions get no timer.
    /// </summary>
    void MissionTextLabel()
    {
        if (randMission == 1)
        {
            missionLabel.gameObject.SetActive(false);
            InvokeRepeating("TimeTrail", 1, 1);
            PlayerPrefs.SetInt("Time", inTime);
            timerIcon.SetActive(true);
            timer.gameObject.SetActive(true);
            timer.text = PlayerPrefs.GetInt("Time", 0) + "";

        }
        else if (randMission == 2)
        {
            missionLabel.gameObject.SetActive(false);
            InvokeRepeating("TimeTrail", 1, 1);
            PlayerPrefs.SetInt("Time", inTime);
            timerIcon.SetActive(true);
            timer.gameObject.SetActive(true);
            timer.text = PlayerPrefs.GetInt("Time", 0) + "";
            //Survival Mission
        }
        else if (randMission == 3)
        {
            missionLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Redraws a number from 1 to 3 until it differs from the mission stored as last played, then
    /// stores it. The same mission therefore does not come up twice in a row.
    /// </summary>
    void GetRandomMission()
    {
        randMission = Random.Range(1, 4);
        if (randMission == PlayerPrefs.GetInt("LastMissionPlayer"))
        {
            GetRandomMission();
        }
        else
        {
            PlayerPrefs.SetInt("LastMissionPlayer", randMission);
        }
    }

    /// <summary>
    /// Lowers the stored Time by one per call and ends the run when it reaches exactly zero.
    /// </summary>
    void TimeTrail()
    {

        PlayerPrefs.SetInt("Time",PlayerPrefs.GetInt("Time") - 1);
        timer.text = PlayerPrefs.GetInt("Time") + "";

        if (PlayerPrefs.GetInt("Time") == 0)
        {
            GameOver();
        }
    }

    /// <summary>
    /// Builds the result screen from the car's distanceCovered and the stored ZombieKill count and
    /// adds any mission reward. It then banks the cash and hands the camera off.
    /// </summary>
    public void GameOver()
    {
        // The countdown ends with the run, so it can't call GameOver a second time.
        CancelInvoke("TimeTrail");
        CALROLINGlobalVariables.fireBullet = false;
        car.GetComponent<CarController>().steer_Buttons.SetActive(false);
        car.GetComponent<CarController>().steer_Accelorometer.SetActive(false);
        gameOverScreen.SetActive(true);

        totalZombiesKill.text = "" + PlayerPrefs.GetInt("ZombieKill",0);
        totalDistanceText.text = "" + (car.GetComponent<CarController>().distanceCovered).ToString("F") + " KM";
        // Score is 2000 points per km, so 1.25 km gives 2500.
        totalScore.text = "" + (int)(car.GetComponent<CarController>().distanceCovered * 2000);

        // Cash before any mission reward is 120 per km plus 10 per kill: 2.5 km and 7 kills give
        // 300 + 70 = 370.
        totalCash = (int)(car.GetComponent<CarController>().distanceCovered * 120 + (PlayerPrefs.GetInt("ZombieKill", 0) * 10));

        //Score Updation
        if (PlayerPrefs.GetInt("GameMode") == 1)
        {
            // The stored best is replaced only when this run's score is strictly higher. The
            // request below sends the stored best, not this run's score.
            if(PlayerPrefs.GetInt("HighScore") < (int)(car.GetComponent<CarController>().distanceCovered * 2000))
            {
                PlayerPrefs.SetInt("HighScore", (int)(car.GetComponent<CarController>().distanceCovered * 2000));
                highScore.SetActive(true);
            }

            // The completion handler only logs, so the server's reply has no effect on the result
            // screen.
            HTTPRequest request = new HTTPRequest(new System.Uri(Constant_Manager.API_URL + "score"), HTTPMethods.Post, OnRequestFinishScoreUpdate);
            request.AddField("player_id", PlayerPrefs.GetString("UserID") + "");
            request.AddField("game_mode", PlayerPrefs.GetInt("GameMode") + "");
            request.AddField("score", PlayerPrefs.GetInt("HighScore") + "");
            request.Send();
        }
        else if (PlayerPrefs.GetInt("GameMode") == 2)
        {
            // Time-trial scores keep their own stored best, which is compared and sent the same
            // way as in mode 1.
            if (PlayerPrefs.GetInt("HighScore_TimeTrial") < (int)(car.GetComponent<CarController>().distanceCovered * 2000))
            {
                PlayerPrefs.SetInt("HighScore_TimeTrial", (int)(car.GetComponent<CarController>().distanceCovered * 2000));
                highScore.SetActive(true);
            }

                HTTPRequest request = new HTTPRequest(new System.Uri(Constant_Manager.API_URL + "score"), HTTPMethods.Post, OnRequestFinishScoreUpdate);
            request.AddField("player_id", PlayerPrefs.GetString("UserID") + "");
            request.AddField("game_mode", PlayerPrefs.GetInt("GameMode") + "");
            request.AddField("score", PlayerPrefs.GetInt("HighScore_TimeTrial") + "");
            request.Send();
        }

        //Mission Code
        if (PlayerPrefs.GetInt("GameMode") == 3)
        {
            // Missions hide the replay and menu buttons and the high-score badge.
            playAgainButton.SetActive(false);
            menuButton.SetActive(false);

            highScore.SetActive(false);

            if (randMission == 1)
            {
                // The kill mission succeeds when the stored ZombieKill count is at least the goal
                // set in GameModes.
                if(PlayerPrefs.GetInt("ZombieKill",0) >= killZombies)
                {
                    // The reward and its label use the count before the increment: a first kill
                    // mission pays and shows 500.
                    totalCash += 500 * PlayerPrefs.GetInt("Mission1Played");
                    missionStatusText.SetActive(true);
                    missionStatusText.GetComponent<Text>().text = "Mission Complete \n" + 500 * PlayerPrefs.GetInt("Mission1Played");
                    PlayerPrefs.SetInt("Mission1Played", PlayerPrefs.GetInt("Mission1Played") + 1);
                }
                else
                {
                    missionStatusText.SetActive(true);
                    missionStatusText.GetComponent<Text>().text = "Mission Failed \n 0";
                }

                //Kill Mission

            }
            else if (randMission == 2)
            {
                // Survival succeeds only when the countdown has reached zero, which means
                // TimeTrail ended the run. A run that ends with time left fails. The reward is 300
                // times the count before the increment.
                if(PlayerPrefs.GetInt("Time",0) <= 0 )
                {
                    totalCash += 300 * PlayerPrefs.GetInt("Mission2Played");
                    missionStatusText.SetActive(true);
                    missionStatusText.GetComponent<Text>().text = "Mission Complete \n" + 300 * PlayerPrefs.GetInt("Mission2Played");
                    PlayerPrefs.SetInt("Mission2Played", PlayerPrefs.GetInt("Mission2Played") + 1);
                }
                else
                {
                    missionStatusText.SetActive(true);
                    missionStatusText.GetComponent<Text>().text = "Mission Failed \n 0";
                }

                //Survival Mission
            }
            else if (randMission == 3)
            {
                // Compares the float distance with the truncated whole-km goal. The reward is 400
                // times Mission3Played.
                if(car.GetComponent<CarController>().distanceCovered >= distanceSurvived)
                {
                    totalCash += 400 * PlayerPrefs.GetInt("Mission3Played");
                    missionStatusText.SetActive(true);
                    missionStatusText.GetComponent<Text>().text = "Mission Complete \n" + 400 * PlayerPrefs.GetInt("Mission3Played");
                    PlayerPrefs.SetInt("Mission3Played", PlayerPrefs.GetInt("Mission3Played") + 1);
                }
                else
                {
                    missionStatusText.SetActive(true);
                    missionStatusText.GetComponent<Text>().text = "Mission Failed \n 0";
                }

                //Distance Mission

            }

        }

        totalCashText.text = "" + totalCash;

        // This run's cash, including any mission reward, is added to the stored total.
        PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + totalCash);
        isHit_GameOver = true;

        // Detaching the camera lets Update move it forward while the car stays behind.
        cameraFollwer.transform.parent = null;
        // The one-second delay lets the camera move before GameOverPopUp sets Time.timeScale to
        // zero.
        Invoke("GameOverPopUp", 1f);

    }

    /// <summary>
    /// Sets timeScale to 0, which halts physics and scaled-time Invoke timers, and clears the flag
    /// so Update stops moving the camera. Unless RemoveAds is set, it then shows the banner and
    /// interstitial and calls RequestInterstitial.
    /// </summary>
    void GameOverPopUp()
    {
        Time.timeScale = 0;
        isHit_GameOver = false;
        print("stop");
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            GoogleAd.Instance.BannerShow();
            GoogleAd.Instance.showInterstitial();
            GoogleAd.Instance.RequestInterstitial();
        }
    }

    void OnRequestFinishScoreUpdate(HTTPRequest request, HTTPResponse response)
    {
        print("Score update sucessfully");
    }

    /// <summary>
    /// Spawns a random hurdle prefab at ground height, 300 units ahead of the car, at a random x
    /// from -10 to 10.
    /// </summary>
    void GenerateHurdle()
    {
        rand = Random.Range(0, hurdles.Length);
        Instantiate(hurdles[rand], new Vector3(Random.Range(-10f, 10), 0, car.transform.position.z + 300), Quaternion.identity);
    }

    /// <summary>
    /// Each call cancels the current spawn repeat and restarts it faster: HurdleRate 0 spawns every
    /// 3 s, 1 every 2 s and 2 every 1 s. The first two steps schedule another call 30 s later, so
    /// with calls at 30, 60 and 90 s the rate settles at one hurdle per second.
    /// </summary>
    void ChangeHurdleRate()
    {
        CancelInvoke("GenerateHurdle");

        if(HurdleRate == 0)
        {
            InvokeRepeating("GenerateHurdle", 1, 3f);
            Invoke("ChangeHurdleRate",30);
        }

        else if(HurdleRate == 1)
        {
            InvokeRepeating("GenerateHurdle", 1, 2);
            Invoke("ChangeHurdleRate", 30);
        }

        else if (HurdleRate == 2)
        {
            InvokeRepeating("GenerateHurdle", 1, 1);
        }

        HurdleRate++;
    }

    /// <summary>
    /// Does nothing when no bullets are left. Otherwise it spends one, plays the sound and spawns a
    /// bullet at the placeholder indexed by the stored SelectedCar. The bullet moves 500 units per
    /// second along its forward axis and is destroyed after 2 s.
    /// </summary>
    public void Fire()
    {
        if (CALROLINGlobalVariables.User_Bullets <= 0)
            return;
        CALROLINGlobalVariables.User_Bullets--;
        audioSource.PlayOneShot(bulletSound);
        GameObject bulletObject = Instantiate(bulletPrefab, bulletPlaceHolder[PlayerPrefs.GetInt("SelectedCar", 0)].position, bulletPlaceHolder[PlayerPrefs.GetInt("SelectedCar", 0)].rotation);
        bulletObject.GetComponent<Rigidbody>().velocity = bulletObject.transform.forward * 500;
        Destroy(bulletObject, 2);
    }

    /// <summary>
    /// FireDown and FireUp set and clear the shared flag that Update polls, so firing lasts as long
    /// as the button is held.
    /// </summary>
    public void FireDown()
    {
        CALROLINGlobalVariables.fireBullet = true;
    }
    public void FireUp()
    {
        CALROLINGlobalVariables.fireBullet = false;
    }

}
