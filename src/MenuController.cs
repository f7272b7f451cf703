/*
 * Runs the main menu scene. On start it writes default player preferences for any missing keys and
 * shows the selected car. It then asks an unregistered player for a name and, unless ads were
 * removed, prepares ad banners and interstitials. Button handlers play a click sound, switch
 * panels or load the game scene. Registration and leaderboards use HTTP POST calls whose callbacks
 * parse JSON replies, and the user id saved by registration is the player_id sent with every
 * leaderboard request. The Escape key backs out of the open panel, settings first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;


public class MenuController : MonoBehaviour
{
    /// <summary>
    /// One model per car. Start activates only the entry at the stored SelectedCar index, which
    /// defaults to 0 and so shows the first entry.
    /// </summary>
    public GameObject[] cars;
    public GameObject loadingScreen, settingScreen, leaderBoard_Mode_Screen, leaderBoardScreen, registerUserScreen;
    public InputField register_InputField;
    public AudioSource audioSource;

    public AudioClip buttonClick;

    // bg audio set
    public AudioSource audioSource_BG;

    /// <summary>
    /// userPostion_Row is a fixed row for the player's own rank, and leaderboard_Row is the
    /// template cloned once per entry under row_Parent. Both are read as position, username and
    /// score texts in children 0, 1 and 2.
    /// </summary>
    public GameObject userPostion_Row, leaderboard_Row, row_Parent;

    private void Start()
    {
        // This runs before any defaults below are written, so a first launch has no SelectedCar
        // and shows cars[0].
        cars[PlayerPrefs.GetInt("SelectedCar", 0)].SetActive(true);

        // Each HasKey check writes a default only when the key is absent, so values saved in
        // earlier sessions, such as upgrade levels or TotalCash, are kept.
        if (!PlayerPrefs.HasKey("Control"))
        {
            PlayerPrefs.SetInt("Control", 0);
        }

        if (!PlayerPrefs.HasKey("Steer"))
        {
            PlayerPrefs.SetInt("Steer", 1);
        }

        if (!PlayerPrefs.HasKey("Car1Speed"))
        {
            PlayerPrefs.SetInt("Car1Speed", 80);
        }
        if (!PlayerPrefs.HasKey("Car1Handling"))
        {
            PlayerPrefs.SetInt("Car1Handling", 20);
        }
        if (!PlayerPrefs.HasKey("Car1UpgradeLevel"))
        {
            PlayerPrefs.SetInt("Car1UpgradeLevel", 1);
        }


        if (!PlayerPrefs.HasKey("Car2Speed"))
        {
            PlayerPrefs.SetInt("Car2Speed", 90);
        }
        if (!PlayerPrefs.HasKey("Car2Handling"))
        {
            PlayerPrefs.SetInt("Car2Handling", 25);
        }
        if (!PlayerPrefs.HasKey("Car2UpgradeLevel"))
        {
            PlayerPrefs.SetInt("Car2UpgradeLevel", 0);
        }

        if (!PlayerPrefs.HasKey("Car3Speed"))
        {
            PlayerPrefs.SetInt("Car3Speed", 100);
        }
        if (!PlayerPrefs.HasKey("Car3Handling"))
        {
            PlayerPrefs.SetInt("Car3Handling", 30);
        }
        if (!PlayerPrefs.HasKey("Car3UpgradeLevel"))
        {
            PlayerPrefs.SetInt("Car3UpgradeLevel", 0);
        }


        if (!PlayerPrefs.HasKey("Car4Speed"))
        {
            PlayerPrefs.SetInt("Car4Speed", 120);
        }
        if (!PlayerPrefs.HasKey("Car4Handling"))
        {
            PlayerPrefs.SetInt("Car4Handling", 30);
        }
        if (!PlayerPrefs.HasKey("Car4UpgradeLevel"))
        {
            PlayerPrefs.SetInt("Car4UpgradeLevel", 0);
        }


        if (!PlayerPrefs.HasKey("TotalCash"))
        {
            PlayerPrefs.SetInt("TotalCash", 0);
        }


        // Unlike the keys around them, these three are overwritten on every menu start, so each
        // visit begins with 0 kills, a Time of 120 and a Distance of 0.
        PlayerPrefs.SetInt("ZombieKill", 0);
        PlayerPrefs.SetInt("Time", 120);
        PlayerPrefs.SetInt("Distance", 0);


        if (!PlayerPrefs.HasKey("Mission1Played"))
        {
            PlayerPrefs.SetInt("Mission1Played", 1);
        }
        if (!PlayerPrefs.HasKey("Mission2Played"))
        {
            PlayerPrefs.SetInt("Mission2Played", 1);
        }
        if (!PlayerPrefs.HasKey("Mission3Played"))
        {
            PlayerPrefs.SetInt("Mission3Played", 1);
        }


        if (!PlayerPrefs.HasKey("DailyMissionPlayed"))
        {
            PlayerPrefs.SetInt("DailyMissionPlayed", 0);
        }



        if (!PlayerPrefs.HasKey("Light"))
        {
            PlayerPrefs.SetInt("Light", 0);
        }
        if (!PlayerPrefs.HasKey("Enviorment"))
        {
            PlayerPrefs.SetInt("Enviorment", 1);
        }

        if (!PlayerPrefs.HasKey("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", 0);
        }
        if (!PlayerPrefs.HasKey("HighScore_TimeTrial"))
        {
            PlayerPrefs.SetInt("HighScore_TimeTrial", 0);
        }


        // The volume floats are seeded together with their flags, so MusicVal or SoundVal is
        // written only when the matching IsMusic or IsSound key is missing.
        if (!PlayerPrefs.HasKey("IsMusic"))
        {
            PlayerPrefs.SetInt("IsMusic", 1);
            PlayerPrefs.SetFloat("MusicVal", 1);
        }
        if (!PlayerPrefs.HasKey("IsSound"))
        {
            PlayerPrefs.SetInt("IsSound", 1);
            PlayerPrefs.SetFloat("SoundVal", 1);
        }


        if (!PlayerPrefs.HasKey("PurchasedGun2"))
        {
            PlayerPrefs.SetInt("PurchasedGun2", 0);
        }
        if (!PlayerPrefs.HasKey("PurchasedGun3"))
        {
            PlayerPrefs.SetInt("PurchasedGun3", 0);
        }


        if (!PlayerPrefs.HasKey("UserRegistered"))
        {
            PlayerPrefs.SetInt("UserRegistered", 0);
        }



        if (!PlayerPrefs.HasKey("RemoveAds"))
        {
            PlayerPrefs.SetInt("RemoveAds", 0);
        }

        // This reads the value ensured above, so a first launch opens the register screen, and it
        // keeps opening until a registration reply sets the flag to 1.
        if (PlayerPrefs.GetInt("UserRegistered") == 0)
        {
            registerUserScreen.SetActive(true);
        }


        // Ads are set up only while RemoveAds is 0. The banner is requested and shown at once,
        // while the interstitial is only requested here.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            GoogleAd.Instance.RequestBanner();
            GoogleAd.Instance.BannerShow();

            GoogleAd.Instance.RequestInterstitial();
        }
    }


    private void Update()
    {
        // Moves this object forward along its own axis at 5 units per second, independent of frame
        // rate through deltaTime.
        transform.Translate(Vector3.forward * 5 * Time.deltaTime);

        // The checks run in order. If several panels are open, one Escape press closes settings
        // only, and later presses back out of the mode picker or the list screen.
        if (Input.GetKeyUp(KeyCode.Escape) && settingScreen.activeInHierarchy)
        {
            settingScreen.SetActive(false);
        }
        else if (Input.GetKeyUp(KeyCode.Escape) && !settingScreen.activeInHierarchy && leaderBoard_Mode_Screen.activeInHierarchy)
        {
            Back_Leaderboard_Mode_Screen_Btn();
        }
        else if (Input.GetKeyUp(KeyCode.Escape) && !settingScreen.activeInHierarchy && leaderBoardScreen.activeInHierarchy)
        {
            Back_Leaderboard_Screen_Btn();
        }
    }

    public void Play_Btn()
    {
        // Uses the same RemoveAds test as Start, so the banner is hidden only when Start set it
        // up.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            GoogleAd.Instance.BannerHide();
        }

        audioSource.PlayOneShot(buttonClick);
        loadingScreen.SetActive(true);
        // The loading screen is activated first so that it covers the menu while the scene at
        // build index 1 loads.
        SceneManager.LoadScene(1);
    }

    public void Setting_Btn()
    {
        audioSource.PlayOneShot(buttonClick);
        settingScreen.SetActive(true);
    }
    public void Back_Setting_Btn()
    {
        audioSource.PlayOneShot(buttonClick);
        settingScreen.SetActive(false);
    }

    public void RateUs_Brn()
    {
        audioSource.PlayOneShot(buttonClick);
        Application.OpenURL("market://details?id=net.briteren.ZombieRoadKiller");
    }

    public void Share_Btn()
    {
        audioSource.PlayOneShot(buttonClick);
        Share.CallShare("Zombie Road Killer", "its awesome Share it!", "https://details?q=pname:net.briteren.ZombieRoadKiller");
    }

    public void More_Btn()
    {
        audioSource.PlayOneShot(buttonClick);
        Application.OpenURL("market://search?q=net.briteren");
    }



	public void ShareViaShareSheet()
	{
		// Create share sheet
		ShareSheet _shareSheet	= new ShareSheet();
		_shareSheet.Text		= "Share this awesome game : https://itunes.apple.com/app/idYOUR_APP_ID";
		
		// Show popover near specified point iPad
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		
		// Show view
		NPBinding.Sharing.ShowView(_shareSheet, OnFinishedSharing);
	}
	
	private void OnFinishedSharing(eShareResult _result)
	{
	}

    /******************************** Leaderboard Part  **************************************************/

    public void Submit_Register()
    {
        // Posts the typed name to API_URL plus "create". The reply arrives in
        // OnRequestFinishedRegister, and the loading screen covers the menu until then.
        HTTPRequest request = new HTTPRequest(new Uri(Constant_Manager.API_URL + "create"), HTTPMethods.Post, OnRequestFinishedRegister);
        request.AddField("username", register_InputField.text + "");
        request.Send();
        loadingScreen.SetActive(true);
    }

    void OnRequestFinishedRegister(HTTPRequest request, HTTPResponse response)
    {
        // A failed request has no response: the register screen stays for another try.
        if (response == null)
        {
            loadingScreen.SetActive(false);
            return;
        }

        // Reads the reply as a JSON object whose data member holds id and username.
        IDictionary reply = (IDictionary)Json.Deserialize(response.DataAsText);
        IDictionary replyData = (IDictionary)reply["data"];

        Data user = new Data();
        user.id = replyData["id"].ToString();
        user.username = replyData["username"].ToString();

        // The stored UserID becomes the player_id of later leaderboard requests. Setting
        // UserRegistered to 1 stops Start from showing the register screen on later launches.
        PlayerPrefs.SetString("UserID", user.id);
        PlayerPrefs.SetInt("UserRegistered", 1);

        loadingScreen.SetActive(false);
        registerUserScreen.SetActive(false);
    }

    public void Leaderboard_Btn()
    {
        leaderBoard_Mode_Screen.SetActive(true);
    }

    public void Mode1_Btn()
    {
        // Requests the mode 1 leaderboard for this player. Mode2_Btn differs only in sending
        // game_mode "2". The list screen opens at once behind the loading screen, which the
        // callback hides.
        HTTPRequest request = new HTTPRequest(new Uri(Constant_Manager.API_URL + "leaderboard"), HTTPMethods.Post, OnRequestFinishedLeaderboard);
        request.AddField("game_mode", "1");
        request.AddField("player_id", PlayerPrefs.GetString("UserID") + "");
        request.Send();

        leaderBoard_Mode_Screen.SetActive(false);
        loadingScreen.SetActive(true);
        leaderBoardScreen.SetActive(true);
    }

    public void Mode2_Btn()
    {
        HTTPRequest request = new HTTPRequest(new Uri(Constant_Manager.API_URL + "leaderboard"), HTTPMethods.Post, OnRequestFinishedLeaderboard);
        request.AddField("game_mode", "2");
        request.AddField("player_id", PlayerPrefs.GetString("UserID") + "");
        request.Send();

        leaderBoard_Mode_Screen.SetActive(false);
        loadingScreen.SetActive(true);
        leaderBoardScreen.SetActive(true);
    }

    void OnRequestFinishedLeaderboard(HTTPRequest request, HTTPResponse response)
    {
        //Destroy previous rows
        GameObject[] previousRows = GameObject.FindGameObjectsWithTag("Row");
        // Old rows are cleared before the response is checked, so a failed refresh leaves an empty
        // list instead of the other mode's rows. Only objects tagged Row are found, so cloned rows
        // need that tag to be removed.
        for ( int rowIndex = 0; rowIndex < previousRows.Length; rowIndex++ )
        {
            Destroy(previousRows[rowIndex]);
        }

        // A failed request has no response: the leaderboard shows no rows.
        if (response == null)
        {
            loadingScreen.SetActive(false);
            return;
        }


        IDictionary reply = (IDictionary)Json.Deserialize(response.DataAsText);

        // user_position is read as a list, and its first element fills the player's own row.
        List<UserPosition> userPositions = new List<UserPosition>();
        foreach (IDictionary data in reply["user_position"] as IList)
        {
            UserPosition userPosition = new UserPosition();
            userPosition.position = data["position"].ToString();
            userPosition.username = data["username"].ToString();
            userPosition.score = data["score"].ToString();
            userPositions.Add(userPosition);
        }


        // Children 0, 1 and 2 take position, username and score, shown as text exactly as the
        // server sent them.
        userPostion_Row.transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + userPositions[0].position;
        userPostion_Row.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + userPositions[0].username;
        userPostion_Row.transform.GetChild(2).gameObject.GetComponent<Text>().text = "" + userPositions[0].score;




        List<Leaderboard> entries = new List<Leaderboard>();
        // The leaderboard array is copied into entries in reply order before any row is built.
        foreach (IDictionary data in reply["leaderboard"] as IList)
        {
            Leaderboard entry = new Leaderboard();
            entry.position = data["position"].ToString();
            entry.username = data["username"].ToString();
            entry.score = data["score"].ToString();
            entries.Add(entry);
        }



        for (int k = 0; k < entries.Count; k++)
        {
            // Makes one clone per entry, so a reply with three leaderboard entries gives three
            // rows under row_Parent, ordered as in the reply.
            GameObject row = Instantiate(leaderboard_Row, new Vector3(0, 0, 0), Quaternion.identity);
            row.transform.parent = row_Parent.transform;
            // Assigning transform.parent keeps the world scale, so the local scale is reset to 1
            // to make the row take the parent's scale like a directly placed child.
            row.transform.localScale = new Vector3(1, 1, 1);

            row.transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + entries[k].position;
            row.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + entries[k].username;
            row.transform.GetChild(2).gameObject.GetComponent<Text>().text = "" + entries[k].score;
        }

        // The loading screen is hidden only after all rows are built, so it stays up while the
        // reply is parsed.
        loadingScreen.SetActive(false);
    }

    public void Back_Leaderboard_Screen_Btn()
    {
        // Returns from the list to the mode picker, which is the same step Escape takes in Update.
        leaderBoardScreen.SetActive(false);
        leaderBoard_Mode_Screen.SetActive(true);
    }

    public void Back_Leaderboard_Mode_Screen_Btn()
    {
        // Closes the mode picker and leaves the main menu visible.
        leaderBoard_Mode_Screen.SetActive(false);
    }


}
