using UnityEngine;

public class Swipe {

	// contains information as Swipe direction
	public SwipeDirection Direction { get; set; }

	private Vector3 lastPosition;
	private Vector2 startPosition;
	private float sensitivity = 50.0f;

	/// <summary>
	/// Call once per frame before reading Direction.
	/// </summary>
	public void Update() {
		// initialize direction to "no touching" at the start of every frame.
		Direction = SwipeDirection.None;
	}

	/// <summary>
	/// True only when every flag in dir is also set in Direction.
	/// </summary>
	public bool IsSwiping(SwipeDirection dir) {
		return (Direction & dir) == dir;
	}
}
