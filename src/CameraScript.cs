/*
 * Eases z toward 13 units behind target at rate 5 * deltaTime, keeping x and y.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
    public Transform target;


    void Update()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, Mathf.Lerp(this.transform.position.z,target.position.z - 13,5 * Time.deltaTime));
    }
}
