// Plain stand-in for Unity's Input System (UnityEngine.InputSystem), written from this project's calls.
namespace UnityEngine.InputSystem;

public class InputAction
{
    public struct CallbackContext
    {
        public bool started, canceled;
        public object value;
        public TValue ReadValue<TValue>() where TValue : struct => (TValue)value;
    }
}
