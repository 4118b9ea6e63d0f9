// Stand-ins for two plug-ins: the tween library DG.Tweening (imported, none of it used) and the
// vehicle-physics kit's camera, a component with no members of its own here.
namespace DG.Tweening
{
}

namespace EVP
{
    public class VehicleCameraController : UnityEngine.MonoBehaviour
    {
    }
}
