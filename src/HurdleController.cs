/*
 * Obstacle that destroys itself ten seconds after Start, or sooner once enough bullets hit it. The
 * number of hits needed depends on the stored "SelectedGun" preference: three for 0, two for 1,
 * one for 2. When destroyed by bullets, it spawns an explosion that is removed two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HurdleController : MonoBehaviour
{
    /// <summary>
    /// Per-instance bullet hit count, starting at zero and never reset, so hits add up over the
    /// object's life.
    /// </summary>
    int bulletHitCounter;
    public GameObject explosion;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, 10f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Bullet")
        {
            print("Bullet hit");
            bulletHitCounter++;
            // With SelectedGun 1, the first hit makes the count 1 and no branch matches; the
            // second hit makes it 2 and triggers the explosion. Any other stored value matches no
            // branch, leaving only the ten-second timer.
            if (PlayerPrefs.GetInt("SelectedGun") == 0 && bulletHitCounter >= 3)
            {
                GameObject explosionObject = Instantiate(explosion, transform.position, Quaternion.identity);
                // The explosion is raised one unit above the obstacle's position.
                explosionObject.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
                Destroy(explosionObject, 2f);
                Destroy(this.gameObject);
            }
            else if (PlayerPrefs.GetInt("SelectedGun") == 1 && bulletHitCounter >= 2)
            {
                GameObject explosionObject = Instantiate(explosion, transform.position, Quaternion.identity);
                explosionObject.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
                Destroy(explosionObject, 2f);
                Destroy(this.gameObject);
            }
            else if (PlayerPrefs.GetInt("SelectedGun") == 2 && bulletHitCounter >= 1)
            {
                GameObject explosionObject = Instantiate(explosion, transform.position, Quaternion.identity);
                explosionObject.transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
                Destroy(explosionObject, 2f);
                Destroy(this.gameObject);
            }

        }

    }
}
