// Stand-in for the Unity engine (headless, for running the game's scripts here): cameras and rendering values (held, nothing drawn).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;

        /// <summary>
        /// Read-only and taken from Screen, while Unity lets a script set a camera's aspect.
        /// </summary>
        public float aspect => Screen.width / (float)Screen.height;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private Vector3[] m_Positions = { Vector3.zero, Vector3.forward };

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        /// <summary>
        /// This private constructor is the only one, so scripts cannot create a Material with new,
        /// unlike with Unity's Material(Shader) and Material(Material).
        /// </summary>
        private Material()
        {
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These arrays belong to the mesh, so writing to an element changes the mesh, while
        /// Unity's mesh getters return copies.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds;
        private int[] indices = new int[0];

        // As Unity: assigning triangles recalculates the bounds.
        public int[] triangles
        {
            get => indices;
            set
            {
                // Indices are not checked against the vertex count, while Unity refuses triangles
                // that point past the vertices and logs an error.
                indices = value;
                RecalculateBounds();
            }
        }

        private void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = vertices[0], max = vertices[0];
            foreach (var v in vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; private set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; private set; } = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField]
        private float m_Duration = 5f;
        [SerializeField]
        private MinMaxGradient m_StartColor = Color.white;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get => system.m_Duration;
                set => system.m_Duration = value;
            }

            public MinMaxGradient startColor
            {
                get => system.m_StartColor;
                set => system.m_StartColor = value;
            }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient { gradient = gradient };
        }
    }
}
