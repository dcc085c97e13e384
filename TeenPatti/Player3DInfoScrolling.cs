/*
 * Plays a scrolling animation and stops it only at a cycle boundary. stopScrollAnim just raises a
 * flag, and onAnimEnd, when called at the end of a cycle, stops the Animation if that flag is set.
 */
using UnityEngine;

public class Player3DInfoScrolling : MonoBehaviour
{

    public GameObject goName;
    public GameObject goChips;
    public GameObject goDiamonds;
    bool stopAnim = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void startScrollAnim()
    {
        GetComponent<Animation>().Play();
        stopAnim = false;
    }

    public void stopScrollAnim()
    {
        // The flag is raised only while the animation is playing.
        if (GetComponent<Animation>().isPlaying)
            stopAnim = true;
    }

    public void onAnimEnd()
    {
        if (stopAnim)
        {
            GetComponent<Animation>().Stop();
            stopAnim = false;
        }
    }
}
