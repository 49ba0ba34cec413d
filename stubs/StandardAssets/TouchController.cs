// Stand-in for the touch-controls asset's TouchController component: no touch is read; the game only turns it
// on and off.
using UnityEngine;

public class TouchController : MonoBehaviour
{
}
