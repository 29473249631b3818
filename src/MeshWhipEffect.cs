/*
 * Makes a mesh ripple up and down every frame. Start stores the vertex positions it begins with.
 * Update then rebuilds every vertex from those positions plus a vertical sine offset, and
 * recalculates the lighting normals.
 */
using UnityEngine;

public class MeshWhipEffect : MonoBehaviour
{
    public float whipStrength = 10f; // Whip'in ne kadar etkili olacağı
    public float whipSpeed = 1f; // Whip'in ne kadar hızlı salınacağı
    public float frequency = 0.5f; // Whip'in salınma frekansı
    public float amplitude = 0.5f; // Whip'in salınma genliği

    private Mesh mesh;
    private Vector3[] originalVertices;
    private Vector3[] vertices;

    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        originalVertices = mesh.vertices;
        // The clone is the working buffer. The stored originals stay the fixed base, so offsets
        // never build up from frame to frame.
        vertices = (Vector3[])originalVertices.Clone();
    }

    void Update()
    {
        ApplyWhipEffect();
    }

    void ApplyWhipEffect()
    {
        float time = Time.time * whipSpeed;
        for (int i = 0; i < vertices.Length; i++)
        {
            float offset = Mathf.Sin(time + i * frequency) * amplitude;
            // With the defaults, the offset is at most ±0.5 and is scaled by 10, so a vertex moves
            // up to ±5 units on local Y.
            vertices[i] = originalVertices[i] + new Vector3(0, offset, 0) * whipStrength;
        }

        mesh.vertices = vertices;
        mesh.RecalculateNormals();
    }
}
