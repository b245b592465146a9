/*
 * On Awake, reassigns every material on this object's renderers, inactive children included, to
 * the shader that Shader.Find returns for the same shader name.
 */
using UnityEngine;

public class FindShader : MonoBehaviour
{
    Renderer[] rends;

    void Awake()
    {
        rends = transform.GetComponentsInChildren<Renderer>(true);
        FindShader_CK();
    }

    void FindShader_CK()
    {
        if (rends == null || rends.Length == 0)
            return;

        for (int i = 0; i < rends.Length; i++)
        {
            for (int j = 0; j < rends[i].sharedMaterials.Length; j++)
            {
                // These are sharedMaterials, so every object that uses the same materials is
                // affected.
                if (rends[i].sharedMaterials[j] != null)
                    rends[i].sharedMaterials[j].shader = Shader.Find(rends[i].sharedMaterials[j].shader.name);
            }
        }
    }
}
