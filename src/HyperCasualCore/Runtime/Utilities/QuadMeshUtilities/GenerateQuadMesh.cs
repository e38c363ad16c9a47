/*
 * Builds single-quad Meshes in the XY, XZ or YZ plane. Each combines GenerateQuadVertices corners,
 * a GenerateQuadIndices winding, GenerateQuadUV.Normal coordinates and GenerateQuadNormals
 * directions. The Clockwise and AntiClockwise classes differ only in triangle order, so their
 * visible faces point opposite ways under back-face culling. Parameterless overloads pass
 * Vector3.one as size and Vector3.zero as offset. Every call allocates a new Mesh named
 * "quad_mesh".
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.QuadMeshUtilities
{
    public static class GenerateQuadMesh
    {
        /// <summary>
        /// Indices 0,3,2 and 0,2,1 reverse the Clockwise order 0,1,2 and 0,2,3 over the same four
        /// vertices.
        /// </summary>
        public static class AntiClockwise
        {
            public static Mesh XY()
            {
                return XY(Vector3.one, Vector3.zero);
            }

            public static Mesh XZ()
            {
                return XZ(Vector3.one, Vector3.zero);
            }

            public static Mesh YZ()
            {
                return YZ(Vector3.one, Vector3.zero);
            }

            /// <summary>
            /// The normals point along -X, while the anti-clockwise winding shows the face toward
            /// +X.
            /// </summary>
            public static Mesh YZ(Vector3 size, Vector3 offset)
            {
                // Bounds takes offset as its center and size as its extents' full size. Vertices
                // come from the parameterless overload of GenerateQuadVertices.
                return new Mesh()
                {
                    name = "quad_mesh",
                    vertices = GenerateQuadVertices.YZ(),
                    triangles = GenerateQuadIndices.AntiClockwise(),
                    uv = GenerateQuadUV.Normal(),
                    normals = GenerateQuadNormals.YZ(),
                    bounds = new Bounds(offset, size)
                };
            }

            public static Mesh XZ(Vector3 size, Vector3 offset)
            {
                return new Mesh()
                {
                    name = "quad_mesh",
                    vertices = GenerateQuadVertices.XZ(),
                    triangles = GenerateQuadIndices.AntiClockwise(),
                    uv = GenerateQuadUV.Normal(),
                    normals = GenerateQuadNormals.XZ(),
                    bounds = new Bounds(offset, size)
                };
            }

            /// <summary>
            /// The normals face -Z, but this winding faces +Z, so lighting is computed for the side
            /// opposite the visible one.
            /// </summary>
            public static Mesh XY(Vector3 size, Vector3 offset)
            {
                return new Mesh()
                {
                    name = "quad_mesh",
                    vertices = GenerateQuadVertices.XY(),
                    triangles = GenerateQuadIndices.AntiClockwise(),
                    uv = GenerateQuadUV.Normal(),
                    normals = GenerateQuadNormals.XY(),
                    bounds = new Bounds(offset, size)
                };
            }
        }

        /// <summary>
        /// Clockwise winding is the front face in Unity, so these quads face the side their normals
        /// point to.
        /// </summary>
        public static class Clockwise
        {
            public static Mesh XY()
            {
                return XY(Vector3.one, Vector3.zero);
            }

            public static Mesh XZ()
            {
                return XZ(Vector3.one, Vector3.zero);
            }

            public static Mesh YZ()
            {
                return YZ(Vector3.one, Vector3.zero);
            }

            public static Mesh YZ(Vector3 size, Vector3 offset)
            {
                return new Mesh()
                {
                    name = "quad_mesh",
                    vertices = GenerateQuadVertices.YZ(),
                    triangles = GenerateQuadIndices.Clockwise(),
                    uv = GenerateQuadUV.Normal(),
                    normals = GenerateQuadNormals.YZ(),
                    bounds = new Bounds(offset, size)
                };
            }

            public static Mesh XZ(Vector3 size, Vector3 offset)
            {
                return new Mesh()
                {
                    name = "quad_mesh",
                    vertices = GenerateQuadVertices.XZ(),
                    triangles = GenerateQuadIndices.Clockwise(),
                    uv = GenerateQuadUV.Normal(),
                    normals = GenerateQuadNormals.XZ(),
                    bounds = new Bounds(offset, size)
                };
            }

            /// <summary>
            /// Seen from -Z, corners 0→1→2 run bottom-left, top-left, top-right, which is
            /// clockwise. That matches the (0,0,-1) normal.
            /// </summary>
            public static Mesh XY(Vector3 size, Vector3 offset)
            {
                return new Mesh()
                {
                    name = "quad_mesh",
                    vertices = GenerateQuadVertices.XY(),
                    triangles = GenerateQuadIndices.Clockwise(),
                    uv = GenerateQuadUV.Normal(),
                    normals = GenerateQuadNormals.XY(),
                    bounds = new Bounds(offset, size)
                };
            }
        }
    }
}
