/*
 * When the mode is not 2, each cash child is randomly shown or hidden as the level starts. Each
 * array slot is filled from the child at the same index.
 */
using UnityEngine;

public class RandomizeCash : MonoBehaviour
{
    public Transform[] all_cash;
    int roll;
    void Start()
    {
        if (PlayerPrefs.GetInt("PlayingMode")==2)
        {
            Destroy(gameObject);
        }
        for(int i = 0; i < all_cash.Length; i++)
        {
            // Random.Range with ints excludes the upper bound, giving 1 to 9; rolls 1 to 4 show
            // the cash, so each item appears with a chance of 4 in 9.
            roll = Random.Range(1, 10);
            all_cash[i] = transform.GetChild(i);
            if (roll<5)
            {
                all_cash[i].gameObject.SetActive(true);
            }
            else if (roll>=5)
            {
                all_cash[i].gameObject.SetActive(false);
            }
           
        }
        
    }

 
}
