/*
 * Tilts the helicopter model by stepping one Euler axis one whole degree per frame toward a
 * configured maximum, then eases it back to level. Each public Start method launches a tilt
 * coroutine by string name, so StopTilts can stop them by name and then start
 * ReturnToOriginalRotation. The four tilted flags are the state both sides share: a tilt coroutine
 * sets its flag, the return coroutine reads the flags to choose which way to step each axis, and
 * it clears all of them once pitch and roll are back at zero.
 */
using System.Collections;
using UnityEngine;

public class HelicopterAnimations : MonoBehaviour
{

    [SerializeField]
    [Tooltip("The helicopter object transform, the one that contains the animation")]
    Transform helicopterTransform;
    [SerializeField]
    [Tooltip("Maximum angle value (degrees) for the front tilt animation (while flying in straight line)")]
    float frontTiltDegrees;
    [SerializeField]
    [Tooltip("Maximum angle value (degrees) for the back tilt animation (while taking off")]
    float backTiltDegrees;
    [SerializeField]
    [Tooltip("Maximum angle value (degrees) for the sides tilt animation (while moving left or right")]
    float sidesTiltDegrees;


    /// <summary>
    /// Set when a tilt starts and cleared only by ReturnToOriginalRotation; they tell it whether to
    /// count an axis down toward 0 or up toward 360.
    /// </summary>
    bool frontTilted;
    bool backTilted;
    bool leftTilted;
    bool rightTilted;

    void Start()
    {
        // Falls back to a scene lookup by object name only when nothing was assigned in the
        // Inspector.
        if(!helicopterTransform)
        {
            helicopterTransform = GameObject.Find("Helicopter_anim").transform;
        }
    }

    public void StartFrontTilt()
    {
        StartCoroutine("FrontTilt");
    }

    public void StartBackTilt()
    {
        StartCoroutine("BackTilt");
    }

    public void StartLeftTilt()
    {
        StartCoroutine("LeftTilt");
    }

    public void StartRightTilt()
    {
        StartCoroutine("RightTilt");
    }

    public void StopTilts()
    {
        StopCoroutine("FrontTilt");
        StopCoroutine("BackTilt");
        StopCoroutine("LeftTilt");
        StopCoroutine("RightTilt");
        // Stopping the tilts first keeps them from writing the angle on the same frames as the
        // return.
        StartCoroutine("ReturnToOriginalRotation");
    }

    IEnumerator BackTilt()
    {
        // Pitch counts down from 360 to give a negative tilt on X: with backTiltDegrees 12 the
        // frames write 360, 359, ... 348, which is -12 degrees.
        int degrees = 360;
        backTilted = true;
        while (true)
        {
            // Yaw and roll are re-read each frame, so a turn made during the tilt is kept.
            Vector3 localRotation = helicopterTransform.eulerAngles;
            helicopterTransform.eulerAngles = new Vector3(degrees, localRotation.y, localRotation.z);
            // The step is one degree per frame, so the tilt takes longer at a lower frame rate.
            if (degrees > (360 - backTiltDegrees))
            {
                degrees--;
            }
            else
            {
                StopCoroutine("BackTilt");
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FrontTilt()
    {
        // Counts up from level: with frontTiltDegrees 20 the frames write 0 through 20 on X,
        // keeping the current yaw and roll.
        int degrees = 0;
        frontTilted = true;
        while (true)
        {
            helicopterTransform.eulerAngles = new Vector3(degrees, helicopterTransform.eulerAngles.y, helicopterTransform.eulerAngles.z);
            if (degrees < frontTiltDegrees)
            {
                degrees++;
            }
            else
            {
                StopCoroutine("FrontTilt");
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator LeftTilt()
    {
        // Rolls on Z by counting up from 0 to sidesTiltDegrees.
        int degrees = 0;
        leftTilted = true;
        while (true)
        {
            helicopterTransform.eulerAngles = new Vector3(helicopterTransform.eulerAngles.x, helicopterTransform.eulerAngles.y, degrees);
            if (degrees < sidesTiltDegrees)
            {
                degrees++;
            }
            else
            {
                StopCoroutine("LeftTilt");
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator RightTilt()
    {
        // Z counts down from 360 so the roll goes the opposite way to LeftTilt, e.g. 360 to 348
        // for sidesTiltDegrees 12.
        int degrees = 360;
        rightTilted = true;
        while (true)
        {
            helicopterTransform.eulerAngles = new Vector3(helicopterTransform.eulerAngles.x, helicopterTransform.eulerAngles.y, degrees);
            if (degrees > (360 - sidesTiltDegrees))
            {
                degrees--;
            }
            else
            {
                StopCoroutine("RightTilt");
            }
            yield return new WaitForEndOfFrame();
        }
    }


    IEnumerator ReturnToOriginalRotation()
    {
        bool isXRotated = false;
        bool isYRotated = false;
        bool isZRotated = false;
        while (true)
        {
            // eulerAngles reads back in the 0 to 360 range, so a front tilt of 20 is stepped down
            // 20, 19, ... while a back tilt of 348 is stepped up toward 360, where it wraps to
            // near 0; any reading of 1 or below snaps the axis to exactly 0.
            Vector3 localRotation = helicopterTransform.eulerAngles;
            // Front is checked before back, so if both flags are set the axis is counted down.
            if (localRotation.x > 1 && frontTilted)
            {
                localRotation.x--;
            }
            else if (localRotation.x > 1 && backTilted)
            {
                localRotation.x++;
            }
            else
            {
                isXRotated = true;
                localRotation.x = 0;
            }


            if (localRotation.z > 1 && leftTilted)
            {
                localRotation.z--;
            }
            else if (localRotation.z > 1 && rightTilted)
            {
                localRotation.z++;
            }
            else
            {
                isZRotated = true;
                localRotation.z = 0;
            }

            helicopterTransform.eulerAngles = localRotation;

            // The flags are cleared only once both axes are level; until then they keep choosing
            // the direction of each step.
            if (isXRotated && isZRotated)
            {
                frontTilted = false;
                backTilted = false;
                leftTilted = false;
                rightTilted = false;
                StopCoroutine("ReturnToOriginalRotation");
            }
            yield return new WaitForEndOfFrame();
        }


    }

    public float GetFrontTiltDegrees()
    {
        return frontTiltDegrees;
    }

    public void SetUpHelicopterAnimations()
    {
        // Overwrites any Inspector values with fixed limits; the tilt coroutines read these fields
        // every frame.
        frontTiltDegrees = 20f;
        backTiltDegrees = 12f;
        sidesTiltDegrees = 12f;
    }
}
