/*
 * Forwards each camera pre-render to LobiRec.CameraPreRender.
 */
using UnityEngine;

namespace Kayac.Lobi.SDK
{
    public class LobiRecCamera : MonoBehaviour
    {
        void OnPreRender()
        {
            LobiRec.CameraPreRender();
        }
    }
}
