// Stand-in for Vectrosity's VectorLine (a line-drawing package that can't be had here): it keeps the camera.
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public static Camera camera3D;
        public static void SetCamera3D(Camera camera) => camera3D = camera;
    }
}
