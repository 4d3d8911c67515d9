// plain stand-in for CnControls (on-screen joystick input); the host feeds the axes through Input
namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string name) { return UnityEngine.Input.GetAxis(name); }
    }
}
