/*
 * At startup, gives each child UI Graphic that has a material its own copy drawn at render queue
 * 4000.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialOverrider : MonoBehaviour
{
    void Start()
    {
        foreach (Graphic component in GetComponentsInChildren<Graphic>())
        {

            if (component.material != null)
            {
                
                // Only the copy is changed, so the source material stays as it was.
                Material newMaterial = new Material(component.material);

                newMaterial.renderQueue = 4000; 
                component.material = newMaterial;
            }
        }
    }
}
