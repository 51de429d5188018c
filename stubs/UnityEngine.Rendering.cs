// Stand-in for Unity's rendering (UnityEngine): cameras, renderers, materials and property blocks.
// Nothing is drawn; each keeps the values that the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera on the object tagged "MainCamera".
        /// </summary>
        public static Camera main => Engine.objects.Find(obj => obj.tag == "MainCamera" && obj.activeInHierarchy)?.GetComponent<Camera>();

        /// <summary>
        /// An orthographic camera of size 5 on a 1080 x 1920 screen.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - 540) * 10 / 1920, origin.y + (position.y - 960) * 10 / 1920, origin.z + position.z);
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        Dictionary<string, Color> stored = new Dictionary<string, Color>();

        public Material material
        {
            get => shared ?? (shared = new Material());
            set => shared = value;
        }

        /// <summary>
        /// Copies the values stored on this renderer into the block.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.colors = new Dictionary<string, Color>(stored);
        }

        /// <summary>
        /// Stores a copy of the block's values.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            stored = new Dictionary<string, Color>(properties.colors);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}
