/*
 * Removes the shield object once the lifetime set by createShield runs out.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{

    bool isTurnOn;
    float timeLive = 3;
    float timeLiveCounter = 3;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isTurnOn)
        {
            timeLiveCounter -= Time.deltaTime;
        }

        // Without createShield, isTurnOn stays false and the counter stays at 3, so the object is
        // never destroyed.
        if (timeLiveCounter <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    public void createShield(float timeShieldLive)
    {
        timeLive = timeShieldLive;
        isTurnOn = true;
        timeLiveCounter = timeShieldLive;
    }
}
