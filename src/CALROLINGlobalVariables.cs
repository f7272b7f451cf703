using UnityEngine;

/// <summary>
/// Static fields are shared by every instance and persist across scene loads.
/// </summary>
public class CALROLINGlobalVariables : MonoBehaviour {
    public static bool fireBullet;
    public static int User_Bullets = 1000;

    public static bool CarCollided;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
