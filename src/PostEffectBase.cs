/*
 * Base for camera post-effects: the shader assigned in the inspector is turned into a material
 * lazily, on first access of _Material.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour
{

    public Shader shader;
    Material _material;
    public Material _Material
    {
        get
        {
            // GenerateMaterial returns null for a missing or unsupported shader, leaving _material
            // null so each later access tries again.
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }
    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
        {
            return null;
        }
        if (!shader.isSupported)
        {
            return null;
        }

        Material material = new Material(shader);
        material.hideFlags = HideFlags.DontSave;
        if (material)
            return material;
        return null;
    }
}
