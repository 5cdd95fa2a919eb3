/*
 * Puts the camera at CamStart, then each frame moves it a deltaTime fraction of the remaining
 * distance toward CamEnd, slowing as it nears.
 */
using UnityEngine;

public class MenuCamMove : MonoBehaviour
{
    public GameObject CamStart;
    public GameObject CamEnd;

    void Start()
    {
        transform.position = CamStart.transform.position;
    }

    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, CamEnd.transform.position, Time.deltaTime);
    }
}
