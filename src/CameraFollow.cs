/*
 * Moves the camera behind target once the hand-off runs. Until animEnd is set from outside, Update
 * does nothing. AnimEnd then enables car control, detaches the camera and stops the parent's
 * CameraScript and this Animator. Update tracks target's z and widens the gap while isNosPressed.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Transform target, zombieTruck;
    public float height, distance;
    public GameObject car;
    public bool isNosPressed;
    public bool animEnd;

    private bool setCamera;
	// Use this for initialization
	void Start () {
        animEnd = false;
        setCamera = false;
               
	}
	
	// Update is called once per frame
	void Update () {
        if(animEnd)
        {
            // A Lerp with t 1 puts z exactly at target.z - distance. y moves 10% of the gap each
            // frame, so at y 5 and height 8 the next y is 5.3.
            this.transform.position = new Vector3(0, Mathf.Lerp(this.transform.position.y, height, 0.1f), Mathf.Lerp(this.transform.position.z, target.position.z - distance, 1f));

            if(isNosPressed && distance < 18)
            {
                distance = distance + 3 * Time.deltaTime;
            }
            else if(!isNosPressed && distance > 13)
            {
                distance = distance - 3 * Time.deltaTime;
            }

            if(target.position.z < (zombieTruck.position.z+10))
            {
                height = 8;
                distance = 18;
                
            }
            else
            {
                height = 5;
            }
       
            if(!setCamera)
            {
                setCamera = true;
                AnimEnd();
            }
        }
        
	
	}

    public void AnimEnd()
    {
        animEnd = true;
        car.GetComponent<CarController>().isCarControl = true;
        // The parent's CameraScript is disabled before the parent is cleared, because
        // transform.parent is null afterward.
        this.transform.parent.GetComponent<CameraScript>().enabled = false;
        this.transform.parent = null;
        this.gameObject.GetComponent<Animator>().enabled = false;
      
    }
}
