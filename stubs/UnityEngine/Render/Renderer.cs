// Stand-in for the engine's Renderer and MeshRenderer: on/off and materials, instanced on first read like the engine.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] slots = new Material[0];

        public bool enabled { get; set; } = true;

        // Reading gives this renderer's own copies of its materials (made once), in a fresh array.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++)
                    slots[i] = Own(slots[i]);
                return (Material[])slots.Clone();
            }
            set
            {
                slots = value == null ? new Material[0] : (Material[])value.Clone();
            }
        }

        public Material material
        {
            get
            {
                if (slots.Length == 0)
                    return null;
                slots[0] = Own(slots[0]);
                return slots[0];
            }
            set
            {
                if (slots.Length == 0)
                    slots = new Material[1];
                slots[0] = value;
            }
        }

        Material Own(Material m)
        {
            if (m == null || m.instanceOf == this)
                return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy.instanceOf = this;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
