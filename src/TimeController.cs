/*
 * Holding 1 eases Time.timeScale toward minTimeScale and holding 2 toward maxTimeScale, with 1
 * winning if both are held, at timeChangeSpeed per real second.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{
    public float timeChangeSpeed = 1.0f;
    public float minTimeScale = 0.0f;
    public float maxTimeScale = 1.0f;
    void Update()
    {
        if (Input.GetKey(KeyCode.Alpha1))
        {
            // unscaledDeltaTime keeps the rate in real time and lets the scale rise again from 0,
            // where deltaTime would also be 0.
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, minTimeScale, timeChangeSpeed * Time.unscaledDeltaTime);
        }
        else if (Input.GetKey(KeyCode.Alpha2))
        {
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, maxTimeScale, timeChangeSpeed * Time.unscaledDeltaTime);
        }
    }
}
