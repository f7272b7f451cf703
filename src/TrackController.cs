using UnityEngine;



/// <summary>
/// Moves a road piece forward once the car is past it, to build an endless road.
/// </summary>
public class TrackController : MonoBehaviour
{

    public GameObject car;

    // Use this for initialization

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        if (car.transform.position.z > transform.position.z + 350)
        {
            // The 1000-unit jump assumes the looping pieces together span 1000 units.
            transform.position = new Vector3(0, 0, transform.position.z + 1000);
        }
    }

}
