// Stand-in for UnityStandardAssets.CrossPlatformInput.Joystick (the standard assets' on-screen joystick, in the
// game's modified form with public axes): no touch is read; a host moves the stick by setting its axes'
// values, which also set the engine's input axes of the same names, and SetColor tints the joystick's Image.
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class VirtualAxis
    {
        public string name { get; private set; }
        public float GetValue { get; private set; }

        public VirtualAxis(string name)
        {
            this.name = name;
        }

        public void Update(float value)
        {
            GetValue = value;
            Input.SetAxis(name, value);
        }
    }

    public class Joystick : MonoBehaviour
    {
        public VirtualAxis horizontalVirtualAxis = new VirtualAxis("Horizontal");
        public VirtualAxis verticalVirtualAxis = new VirtualAxis("Vertical");

        public void SetColor(Color color)
        {
            Image image = GetComponent<Image>();
            if (image != null)
                image.color = color;
        }
    }
}
