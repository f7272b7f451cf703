/*
 * Recycles a roadside prop: once the car is more than 40 units past it along z, the prop jumps to
 * a random spot ahead on its own side, keeping its height. The first true flag, in the order city,
 * forest, desert, menu, sets how far ahead it lands. The left or right flag sets x, from -35 to
 * -15 or from 15 to 35.
 */
using UnityEngine;



public class ProbController : MonoBehaviour
{



    public GameObject car;

    /// <summary>
    /// left is checked before right. With neither set, the prop is never moved.
    /// </summary>
    public bool left;

    public bool right;

    public bool city;

    public bool forest;

    public bool desert;

    public bool menu;

    // Use this for initialization

    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {

        // City and forest place the prop 300 to 450 units ahead of the car, desert 250 to 450, and
        // menu 100 to 200.
        if (city)
        {
            // For example, a prop at z 100 is moved once the car passes z 140.
            if (car.transform.position.z > transform.position.z + 40)
            {
                if (left)
                {
                    transform.position = new Vector3(Random.Range(-35f, -15f), transform.position.y, Random.Range(car.transform.position.z + 300, car.transform.position.z + 450));
                }
                else if (right)
                {
                    transform.position = new Vector3(Random.Range(15f, 35f), transform.position.y, Random.Range(car.transform.position.z + 300, car.transform.position.z + 450));
                }
            }
        }
        else if (forest)
        {
            if (car.transform.position.z > transform.position.z + 40)
            {
                if (left)
                {
                    transform.position = new Vector3(Random.Range(-35f, -15f), transform.position.y, Random.Range(car.transform.position.z + 300, car.transform.position.z + 450));
                }
                else if (right)
                {
                    transform.position = new Vector3(Random.Range(15f, 35f), transform.position.y, Random.Range(car.transform.position.z + 300, car.transform.position.z + 450));
                }
            }
        }
        else if (desert)
        {
            if (car.transform.position.z > transform.position.z + 40)
            {
                if (left)
                {
                    transform.position = new Vector3(Random.Range(-35f, -15f), transform.position.y, Random.Range(car.transform.position.z + 250, car.transform.position.z + 450));
                }
                else if (right)
                {
                    transform.position = new Vector3(Random.Range(15f, 35f), transform.position.y, Random.Range(car.transform.position.z + 250, car.transform.position.z + 450));
                }
            }
        }
        else if (menu)
        {
            if (car.transform.position.z > transform.position.z + 40)
            {
                if (left)
                {
                    transform.position = new Vector3(Random.Range(-35f, -15f), transform.position.y, Random.Range(car.transform.position.z + 100, car.transform.position.z + 200));
                }
                else if (right)
                {
                    transform.position = new Vector3(Random.Range(15f, 35f), transform.position.y, Random.Range(car.transform.position.z + 100, car.transform.position.z + 200));
                }
            }
        }
    }

}
