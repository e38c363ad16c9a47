/*
 * Produces the four corners of an axis-aligned rectangle in one plane, centered on offset. Before
 * the offset is added, the coordinate on the remaining axis is zero. In every plane the corners
 * follow the same order in the plane's two axes: (-,-), (-,+), (+,+), (+,-). GenerateQuadIndices
 * and GenerateQuadUV depend on that order. Parameterless overloads give a unit quad at the origin.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.QuadMeshUtilities
{
    public static class GenerateQuadVertices
    {
        public static Vector3[] XY()
        {
            return XY(Vector3.one, Vector3.zero);
        }

        public static Vector3[] XZ()
        {
            return XZ(Vector3.one, Vector3.zero);
        }

        public static Vector3[] YZ()
        {
            return YZ(Vector3.one, Vector3.zero);
        }

        public static Vector3[] YZ(Vector3 size, Vector3 offset)
        {
            // The size component along the plane's normal axis is ignored.
            Vector3 halfSize = size * 0.5f;

            Vector3[] vertices = new Vector3[4];

            vertices[0] = new Vector3(0, -halfSize.y, -halfSize.z) + offset;
            vertices[1] = new Vector3(0, -halfSize.y, halfSize.z) + offset;
            vertices[2] = new Vector3(0, halfSize.y, halfSize.z) + offset;
            vertices[3] = new Vector3(0, halfSize.y, -halfSize.z) + offset;

            return vertices;
        }

        public static Vector3[] XZ(Vector3 size, Vector3 offset)
        {
            Vector3 halfSize = size * 0.5f;

            Vector3[] vertices = new Vector3[4];

            vertices[0] = new Vector3(-halfSize.x, 0, -halfSize.z) + offset;
            vertices[1] = new Vector3(-halfSize.x, 0, halfSize.z) + offset;
            vertices[2] = new Vector3(halfSize.x, 0, halfSize.z) + offset;
            vertices[3] = new Vector3(halfSize.x, 0, -halfSize.z) + offset;

            return vertices;
        }

        public static Vector3[] XY(Vector3 size, Vector3 offset)
        {
            Vector3 halfSize = size * 0.5f;

            Vector3[] vertices = new Vector3[4];

            // Example: size (2,4,0) and offset (1,0,0) give halfSize (1,2,0). v0 is then
            // (-1,-2,0)+(1,0,0) = (0,-2,0), and v2 is (2,2,0).
            vertices[0] = new Vector3(-halfSize.x, -halfSize.y, 0) + offset;
            vertices[1] = new Vector3(-halfSize.x, halfSize.y, 0) + offset;
            vertices[2] = new Vector3(halfSize.x, halfSize.y, 0) + offset;
            vertices[3] = new Vector3(halfSize.x, -halfSize.y, 0) + offset;

            return vertices;
        }
    }
}
