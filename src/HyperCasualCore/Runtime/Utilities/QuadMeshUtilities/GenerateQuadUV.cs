using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.QuadMeshUtilities
{
    /// <summary>
    /// UV sets for the four quad vertices, listed in GenerateQuadVertices order.
    /// </summary>
    public static class GenerateQuadUV
    {
        /// <summary>
        /// Both axes inverted, so the texture is rotated 180 degrees compared with Normal.
        /// </summary>
        public static Vector2[] Flipped()
        {
            Vector2[] UVs = new Vector2[4];

            // Vector2(1, 1) - forward top right
            // Vector2(1, 0) - forward bottom right
            // Vector2(0, 0) - forward bottom left
            // Vector2(0, 1) - forward top left

            UVs[0] = new Vector2(1, 1);
            UVs[1] = new Vector2(1, 0);
            UVs[2] = new Vector2(0, 0);
            UVs[3] = new Vector2(0, 1);

            return UVs;
        }

        public static Vector2[] FlippedY()
        {
            Vector2[] UVs = new Vector2[4];

            // Normal with V inverted: vertex 0 takes (0, 1) instead of (0, 0).
            UVs[0] = new Vector2(0, 1);
            UVs[1] = new Vector2(0, 0);
            UVs[2] = new Vector2(1, 0);
            UVs[3] = new Vector2(1, 1);

            return UVs;
        }

        public static Vector2[] FlippedX()
        {
            Vector2[] UVs = new Vector2[4];


            // Normal with U inverted: vertex 0 takes (1, 0) instead of (0, 0).
            UVs[0] = new Vector2(1, 0);
            UVs[1] = new Vector2(1, 1);
            UVs[2] = new Vector2(0, 1);
            UVs[3] = new Vector2(0, 0);

            return UVs;
        }

        public static Vector2[] Normal()
        {
            Vector2[] UVs = new Vector2[4];
            // Vector2(1, 1) - forward top right
            // Vector2(1, 0) - forward bottom right
            // Vector2(0, 0) - forward bottom left
            // Vector2(0, 1) - forward top left
            UVs[0] = new Vector2(0, 0);
            UVs[1] = new Vector2(0, 1);
            UVs[2] = new Vector2(1, 1);
            UVs[3] = new Vector2(1, 0);

            return UVs;
        }
    }
}
