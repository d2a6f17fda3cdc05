// Stand-ins for the DOTween plugin (only its namespace is used) and CnControls' input manager,
// which reads Input's axis. Not their code.
namespace DG.Tweening
{
    public static class DOTween { }
}

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) { return UnityEngine.Input.GetAxis(axisName); }
    }
}
