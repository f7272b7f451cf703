/*
 * Shrinks the health bar's x scale by 0.1 when a zombie not yet marked isHit touches this object,
 * by trigger or by collision. When the scale drops below 0.01 it calls GameOver; from a full scale
 * of 1 that takes ten hits.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarHealthController : MonoBehaviour {
    public Image healthBar;
    public GameObject gameController;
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
            if(!col.gameObject.GetComponent<ZombieController>().isHit)
            {
                healthBar.rectTransform.localScale = new Vector3(healthBar.rectTransform.localScale.x - 0.1f, 1, 1);
                if(healthBar.rectTransform.localScale.x < 0.01f)
                {
                    gameController.GetComponent<GameController>().GameOver();
                }
            }
        }
    }
    /// <summary>
    /// This does not mark the zombie as hit, so one zombie can lower health here again.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Zombie")
        {
            if (!col.gameObject.GetComponent<ZombieController>().isHit)
            {
                healthBar.rectTransform.localScale = new Vector3(healthBar.rectTransform.localScale.x - 0.1f, 1, 1);
                if (healthBar.rectTransform.localScale.x < 0.01f)
                {
                    gameController.GetComponent<GameController>().GameOver();
                }
            }
        }
    }
}
