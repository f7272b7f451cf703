using UnityEngine;

/// <summary>
/// On the car: while enabled, spawns one of the traffic cars ahead of it on a random lane at a steady
/// interval, each removed after ten seconds. The time is counted in Update, so it stops while
/// disabled.
/// </summary>
public class SpawnTraffic : MonoBehaviour {
    public GameObject[] trafficCars;
    public float spawnInterval = 3;
    float sinceLastSpawn;

    void Update () {
        sinceLastSpawn += Time.deltaTime;
        if (sinceLastSpawn >= spawnInterval)
        {
            sinceLastSpawn = 0;
            GameObject traffic = Instantiate(trafficCars[Random.Range(0, trafficCars.Length)], new Vector3(Random.Range(-10f, 10), 0, transform.position.z + 300), Quaternion.identity);
            Destroy(traffic, 10f);
        }
    }
}
