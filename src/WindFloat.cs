/*
 * Sways an object sideways and bobs it vertically around the position it had at Start, scaling
 * both sine motions by slowly varying Perlin noise.
 */
using UnityEngine;

public class WindFloat : MonoBehaviour
{
    public float swaySpeed = 1f;
    public float swayAmount = 0.5f; 
    public float floatSpeed = 0.5f; 
    public float floatAmount = 0.3f;
    public float windStrength = 0.5f; 
    public float windVariationSpeed = 0.2f; 
    private Vector3 startPosition;
    private float timeOffset; 

    void Start()
    {
        startPosition = transform.position;
        // Random phase, also used as the noise row, so separate objects do not move in step.
        timeOffset = Random.Range(0f, 100f); 
    }

    void Update()
    {
        // PerlinNoise returns values mostly between 0 and 1, so windFactor stays mostly between 0
        // and windStrength.
        float windFactor = windStrength * Mathf.PerlinNoise(Time.time * windVariationSpeed, timeOffset);        
        float sway = Mathf.Sin(Time.time * swaySpeed + timeOffset) * swayAmount * windFactor;
        float float_offset = Mathf.Sin(Time.time * floatSpeed + timeOffset) * floatAmount * windFactor;       
        transform.position = startPosition + new Vector3(sway, float_offset, 0);
    }
}
