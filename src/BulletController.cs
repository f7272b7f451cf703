using UnityEngine.UI;
using UnityEngine;

public class BulletController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}



	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Zombie")
		{	
			print("Hit Zombiee");				//printing result at collision
			// GetInt returns 0 for a missing key, so the first kill stores 1; each kill adds two
			// seconds.
			PlayerPrefs.SetInt ("ZombieKill", PlayerPrefs.GetInt ("ZombieKill") + 1);
			PlayerPrefs.SetInt ("Time", PlayerPrefs.GetInt ("Time") + 2);
			GameObject.Find("Game Controller").gameObject.GetComponent<GameController>().timer.text = ""+PlayerPrefs.GetInt ("Time");
			col.gameObject.GetComponent<ZombieController> ().isHit = true;
			// The zombie needs at least two children, otherwise GetChild throws.
			col.gameObject.transform.GetChild (1).gameObject.SetActive (true);
			col.gameObject.transform.GetChild (0).transform.localScale = new Vector3 (1f, .2f, 1f);

			Destroy (this.gameObject);
		}
	}
	//----------------------------------------
	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag == "Hurdle"){		
			Destroy(this.gameObject);			//When hits Hurdle, destroy bullet.
		}

		if(col.gameObject.tag == "Traffic"){	
			Destroy(this.gameObject);					//When hits Traffic Car, destroy bullet.
		}
	}
}
