/*
 * Spins the object on each selected axis by a fixed number of degrees every frame, so the spin
 * speed follows the frame rate.
 */
using UnityEngine;

public class rotateObj : MonoBehaviour
{
   public  bool x;
    public bool y;
    public bool z;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(x)
        {
            transform.Rotate(10f, 0, 0);
        }
        if(y)
        {
            transform.Rotate(0, 6f, 0);
        }
        if (z)
        {
            transform.Rotate(0, 0, 10f);
        }
    }
}
