// Stand-in for the engine's Camera as the game uses it: every camera is the 2D toolkit's pixel
// camera, 1 unit is 1 pixel and the camera's position is the screen's bottom-left corner.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return (Camera)Engine.components.FirstOrDefault(c => c is Camera cam && cam.isActiveAndEnabled && !cam.destroyed && cam.tag == "MainCamera"); }
        }
        public static Camera[] allCameras
        {
            get { return Engine.components.OfType<Camera>().Where(c => c.isActiveAndEnabled && !c.destroyed).ToArray(); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return position - transform.position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position + transform.position; }
        public Ray ScreenPointToRay(Vector3 position)
        {
            var p = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(p, Vector3.forward);
        }
    }
}
