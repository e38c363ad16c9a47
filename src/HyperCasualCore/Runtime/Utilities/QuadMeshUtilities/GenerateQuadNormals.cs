/*
 * Returns a four-element normal array, one entry per quad corner, all pointing the same way. Each
 * plane name and its reverse give opposite directions: XY gives -Z and YX gives +Z, XZ gives +Y
 * and ZX gives -Y, YZ gives -X and ZY gives +X.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.QuadMeshUtilities
{
    public static class GenerateQuadNormals
    {
        public static Vector3[] XY()
        {
            return Perform(new Vector3(0, 0, -1));
        }

        public static Vector3[] YX()
        {
            return Perform(new Vector3(0, 0, 1));
        }

        public static Vector3[] XZ()
        {
            return Perform(new Vector3(0, 1, 0));
        }

        public static Vector3[] ZX()
        {
            return Perform(new Vector3(0, -1, 0));
        }

        public static Vector3[] YZ()
        {
            return Perform(new Vector3(-1, 0, 0));
        }

        public static Vector3[] ZY()
        {
            return Perform(new Vector3(1, 0, 0));
        }

        /// <summary>
        /// The length of four matches the corner count from GenerateQuadVertices; a Mesh needs one
        /// normal per vertex.
        /// </summary>
        private static Vector3[] Perform(Vector3 direction)
        {
            Vector3[] normals = new Vector3[4];

            normals[0] = direction;
            normals[1] = direction;
            normals[2] = direction;
            normals[3] = direction;

            return normals;
        }
    }
}
