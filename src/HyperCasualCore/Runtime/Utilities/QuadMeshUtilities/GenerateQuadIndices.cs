using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.QuadMeshUtilities
{
    /// <summary>
    /// Index buffers for one quad made of two triangles. Both triangles share the diagonal from
    /// vertex 0 to vertex 2.
    /// </summary>
    public static class GenerateQuadIndices
    {
        public static int[] Clockwise()
        {
            // Unity draws clockwise-wound triangles as front faces. With GenerateQuadVertices,
            // this order faces the side its normals point to.
            int[] indices = new int[6];

            // index[0] == vertex[0]
            // index[1] == vertex[1]
            // index[2] == vertex[2]

            // index[3] == vertex[0]
            // index[4] == vertex[2]
            // index[5] == vertex[3]

            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 2;

            indices[3] = 0;
            indices[4] = 2;
            indices[5] = 3;

            return indices;
        }

        public static int[] AntiClockwise()
        {
            // The reverse winding of Clockwise, so the visible face is on the opposite side.
            int[] indices = new int[6];

            // index[0] == vertex[0]
            // index[1] == vertex[3]
            // index[2] == vertex[2]

            // index[3] == vertex[0]
            // index[4] == vertex[2]
            // index[5] == vertex[1]

            indices[0] = 0;
            indices[1] = 3;
            indices[2] = 2;
            indices[3] = 0;
            indices[4] = 2;
            indices[5] = 1;

            return indices;
        }
    }
}
