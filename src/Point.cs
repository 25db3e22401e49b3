/*
 * Shows a number that removes itself after timeLive seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Point : MonoBehaviour
{
    public Text textNum;
    public float timeLive = 1;

    void Start()
    {
        StartCoroutine(DestroyAfterTime(timeLive));
        // Start runs just before the first frame update, so a value given to setpoint right after
        // Instantiate is replaced by 100.
        setpoint(100);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setpoint(int point)
    {
        textNum.text = "" + point;
    }

    IEnumerator DestroyAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }
}
