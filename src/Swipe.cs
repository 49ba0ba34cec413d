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
		// the engine passes the first touch on as the mouse, so one pointer serves both.
		lastPosition = Input.mousePosition;

		if (Input.GetMouseButtonDown(0)) {
			// a press starts a swipe where it lands.
			startPosition = lastPosition;
		} else if (Input.GetMouseButton(0)) {
			Vector2 move = (Vector2)lastPosition - startPosition;
			if (Mathf.Abs(move.x) > sensitivity) {
				Direction |= move.x < 0 ? SwipeDirection.Left : SwipeDirection.Right;
			}
			if (Mathf.Abs(move.y) > sensitivity) {
				Direction |= move.y < 0 ? SwipeDirection.Down : SwipeDirection.Up;
			}
			// a swipe counts for the frame it is seen in; the next one starts from here.
			if (Direction != SwipeDirection.None) {
				startPosition = lastPosition;
			}
		}
	}

	/// <summary>
	/// True only when every flag in dir is also set in Direction.
	/// </summary>
	public bool IsSwiping(SwipeDirection dir) {
		return (Direction & dir) == dir;
	}
}
