/*
 * Probes ahead of a character along its joystick direction for walls and steps, using two physics
 * linecasts against layerMask. Set must run first to supply the transform, capsule and joystick.
 * Update then recomputes the world direction and refreshes the Wall and Step results.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[System.Serializable]
public class ForwardCollision
{
	[SerializeField] private LayerMask layerMask;
	[SerializeField] private float wallHeight = 1f;
	[SerializeField] private float wallDistance = 1f;
	[SerializeField] private float stepHeight = 1f;
	[SerializeField] private float stepDistance = 0.5f;
	[SerializeField] private float stepOffset = 0.05f;

	public bool Wall { get { return wall; } }
	public bool Step { get { return step; } }

	/// <summary>
	/// Ratio of the current capsule height to the starting one, e.g. 1 when unchanged and 0.5 if a
	/// 2 m capsule shrinks to 1 m.
	/// </summary>
	public float capsuleHeightNormalize { get { return capsule.height / capsuleStartHeight; } }
	public float horizontal { get { return joystick.horizontalVirtualAxis.GetValue; } }
	public float vertical { get { return joystick.verticalVirtualAxis.GetValue; } }
    public Vector3 Axis { get { return new Vector3(horizontal, 0f, vertical); } }
    public Vector3 position { get { return transform.position; } }

	private Vector3 wallLineStart = Vector3.zero;
	private Vector3 wallLineEnd = Vector3.zero;
	private Vector3 stepLineStart = Vector3.zero;
	private Vector3 stepLineEnd = Vector3.zero;

	private bool wall;
	private bool step;
	private float capsuleStartHeight;
	private Vector3 direction;
	private CapsuleCollider capsule;
	private Joystick joystick;
	private Transform transform;

	public void Set (Transform transform, CapsuleCollider capsule)
	{
		this.transform = transform;
		this.capsule = capsule;
		capsuleStartHeight = this.capsule.height;
		UIManager uiManager = Locator.Get<UIManager>();
		// joystick is only assigned when a UIManager with a GamePlay is found.
		if(uiManager && uiManager.GamePlay)
			joystick = uiManager.GamePlay.joystick;
	}

	public void Update()
	{
		// The input axes are local, so they are turned into world space; the vector's length
		// follows stick deflection and shortens both probes.
		direction = transform.TransformDirection(Axis);
		WallDetection();
		StepDetection();
	}

	public bool WallDetection ()
	{
		wallLineStart = position + Vector3.up * wallHeight;
		wallLineEnd = wallLineStart + direction * wallDistance;
		wall = Physics.Linecast(wallLineStart, wallLineEnd, out var hit, layerMask);
		return wall;
	}

	public bool StepDetection ()
	{
		stepLineStart = position + direction * stepDistance;
		// With the defaults this reaches 1 - 0.05 = 0.95 m down at full capsule height, or 0.475 m
		// at half height.
		float height = (stepHeight - stepOffset) * capsuleHeightNormalize;
		stepLineEnd = stepLineStart + Vector3.down * height;
		step = Physics.Linecast(stepLineStart, stepLineEnd, out var hit, layerMask);
		return step;
	}
}
