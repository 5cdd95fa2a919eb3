/*
 * Orbits this camera around the player about its own up axis while it is enabled. The starting
 * position and rotation are saved on enable and restored on disable, so each activation begins
 * from the same pose.
 */
using UnityEngine;

public class RotateCam : MonoBehaviour
{
   public GameObject player;
   
    public Vector3 temp, temp_rot;
    public int speed=10;
    void Start()
    {
       
    }

    private void OnEnable()
    {
        temp = transform.position;
        temp_rot = transform.eulerAngles;
    }
    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per second because it is scaled by Time.deltaTime.
        transform.RotateAround(player.transform.position, transform.up, Time.deltaTime * speed);
    }

    private void OnDisable()
    {
        transform.position = temp;
        transform.eulerAngles = temp_rot;
    }
}
