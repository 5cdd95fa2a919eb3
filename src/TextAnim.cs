using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types your_msg into the Text beside it one letter at a time and sets finished once the whole
/// message shows.
/// </summary>
public class TextAnim : MonoBehaviour
{
    public string your_msg;
    public static bool finished;
    public float delay = 0.03f;

    void Start()
    {
        StartCoroutine(type());
    }

    IEnumerator type()
    {
        Text text = GetComponent<Text>();
        // Level sets your_msg while the scene starts, so an empty message is waited for and never
        // reported as finished.
        yield return new WaitWhile(() => string.IsNullOrEmpty(your_msg));
        for (int i = 1; i <= your_msg.Length; i++)
        {
            text.text = your_msg.Substring(0, i);
            yield return new WaitForSeconds(delay);
        }
        Debug.Log(your_msg);
        finished = true;
    }
}
