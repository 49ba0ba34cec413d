/// <summary>
/// Directions of a swipe as flags; None while nothing is swiped.
/// </summary>
[System.Flags]
public enum SwipeDirection
{
	None = 0
}
