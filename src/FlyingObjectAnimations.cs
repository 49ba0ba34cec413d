using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* This script shows the tilt rotation animation of the helicopter */
public class FlyingObjectAnimations : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The helicopter object transform, the one that contains the animation")]
    private Transform helicopterTransform;

    [SerializeField]
    [Tooltip("Maximum angle value (degrees) for the front tilt animation (while flying in straight line)")]
    private float frontTiltDegrees;

    [SerializeField]
    [Tooltip("Maximum angle value (degrees) for the back tilt animation (while taking off")]
    private float backTiltDegrees;

    [SerializeField]
    [Tooltip("Maximum angle value (degrees) for the sides tilt animation (while moving left or right")]
    private float sidesTiltDegrees;

    //Control the animation state
    private bool isFlyingForward;
    private bool isFlyingBackward;

    private bool moveRightAnimation;
    private bool moveLeftAnimation;
    private bool frontTiltCoroutineStarted;
    private bool backTiltCoroutineStarted;
    private bool leftTiltCoroutineStarted;
    private bool rightTiltCoroutineStarted;
    private bool returnCoroutineStarted;

    /// <summary>
    /// The flags are consumed before starting so each request launches exactly one coroutine;
    /// nothing in this class sets them to true.
    /// </summary>
    private void Update()
    {
        if (frontTiltCoroutineStarted)
        {
            frontTiltCoroutineStarted = false;
            StartCoroutine("FrontTilt");
        }

        if (backTiltCoroutineStarted)
        {
            backTiltCoroutineStarted = false;
            StartCoroutine("BackTilt");
        }

        if (leftTiltCoroutineStarted)
        {
            leftTiltCoroutineStarted = false;
            StartCoroutine("LeftTilt");
        }

        if (rightTiltCoroutineStarted)
        {
            rightTiltCoroutineStarted = false;
            StartCoroutine("RightTilt");
        }

        if (returnCoroutineStarted)
        {
            returnCoroutineStarted = false;
            StartCoroutine("ReturnToOriginalRotation");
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
        StartCoroutine("ReturnToOriginalRotation");
    }

    /*Back tilt animation
     * In order to keep track of the x axis rotation(because we are using Z axis rotation)
     * we have to reset the eular angles of the transform and check its x value.
     * Since that value is the opposite, it means that at the time model is rotated almost
     * its maximum 360 degrees value, and to get the opposite value we have to sum the offset
     * remaining
     * Once it reaches the maximum value, stop the coroutine
     * */
    private IEnumerator BackTilt()
    {
        // Starts at 360 rather than 0 so decrementing tilts the nose back; 360 and 0 are the same
        // orientation, so the first frame does not jump.
        int degreesActual = 360;
        isFlyingBackward = true;

        while (true)
        {
            // Y and Z are reread each frame, so a yaw or roll change made elsewhere during this
            // tilt is kept.
            Vector3 rotationActual = helicopterTransform.eulerAngles;
            helicopterTransform.eulerAngles = new Vector3(degreesActual, rotationActual.y, rotationActual.z);
            // With backTiltDegrees = 15 the loop stops at 345, one degree per frame, about 15
            // frames.
            if (degreesActual <= 360 - backTiltDegrees)
            {
                // The name-based stop works because this coroutine was started by its string name;
                // a coroutine started from an IEnumerator would ignore it.
                StopCoroutine("BackTilt");
            }
            else
            {
                degreesActual--;
            }
            // The step is one degree per frame, so the tilt speed depends on frame rate.
            yield return new WaitForEndOfFrame();
        }
    }

    /*
     * Transform the rotation for the front tilt using the x axis transform rotation
     * once its exceeds the maximum value, finish the coroutine
     */
    private IEnumerator FrontTilt()
    {
        int degreesActual = 0;
        isFlyingForward = true;
        while (true)
        {
            // Y and Z are reread each frame, so only X is driven here and other rotations are
            // preserved.
            helicopterTransform.eulerAngles = new Vector3(degreesActual, helicopterTransform.eulerAngles.y, helicopterTransform.eulerAngles.z);
            // frontTiltDegrees is a float compared with an int counter, so a value like 10.5 stops
            // at 11.
            if (degreesActual >= frontTiltDegrees)
            {
                StopCoroutine("FrontTilt");
            }
            else
            {
                degreesActual++;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /*
    * Like the front and back animation, this coroutine is used to move the body in the 
    * Z axis, resetting this axis value.
    */
    private IEnumerator LeftTilt()
    {
        int degreesActual = 0;
        // This sets the right flag while tilting to positive Z; ReturnToOriginalRotation pairs
        // that flag with decrementing Z, which levels this tilt.
        moveRightAnimation = true;

        while (true)
        {
            helicopterTransform.eulerAngles = new Vector3(helicopterTransform.eulerAngles.x, helicopterTransform.eulerAngles.y, degreesActual);
            if (degreesActual >= sidesTiltDegrees)
            {
                StopCoroutine("LeftTilt");
            }
            else
            {
                degreesActual++;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator ReturnToOriginalRotation()
    {
        // The return is complete only when both axes have settled within one degree in the same
        // frame.
        bool xFinished = false;
        bool zFinished = false;
        while (true)
        {
            Vector3 eulerActual = helicopterTransform.eulerAngles;
            // eulerAngles reports 0 to 360, so a back tilt reads near 345; incrementing it climbs
            // toward 360, where it wraps to 0.
            if (eulerActual.x > 1 && isFlyingForward)
            {
                eulerActual.x--;
            }
            else if (eulerActual.x > 1 && isFlyingBackward)
            {
                // Only reached when isFlyingForward is false; if both flags are set, X is always
                // decremented.
                eulerActual.x++;
            }
            else
            {
                // Any value at or below one degree, or no active tilt flag, snaps the axis
                // straight to zero.
                xFinished = true;
                eulerActual.x = 0;
            }

            if (eulerActual.z > 1 && moveRightAnimation)
            {
                eulerActual.z--;
            }
            else if (eulerActual.z > 1 && moveLeftAnimation)
            {
                eulerActual.z++;
            }
            else
            {
                zFinished = true;
                eulerActual.z = 0;
            }

            helicopterTransform.eulerAngles = eulerActual;

            // All direction flags are cleared only here, so a tilt started while returning keeps
            // its flag until the next full return.
            if (xFinished && zFinished)
            {
                isFlyingForward = false;
                isFlyingBackward = false;
                moveRightAnimation = false;
                moveLeftAnimation = false;
                StopCoroutine("ReturnToOriginalRotation");
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /*
     * Like the front, back and left animation, this coroutine is used to move the body in the 
     * Z axis, resetting this axis value.
     * Once it reaches 360 minus the sides tilt value, finish the coroutine.
     */
    private IEnumerator RightTilt()
    {
        int degreesActual = 360;
        // The left flag pairs with the 360-side Z value, which the return increments through 360
        // back to 0.
        moveLeftAnimation = true;
        while (true)
        {
            helicopterTransform.eulerAngles = new Vector3(helicopterTransform.eulerAngles.x, helicopterTransform.eulerAngles.y, degreesActual);
            // With sidesTiltDegrees = 20 the loop stops at 340.
            if (degreesActual <= 360 - sidesTiltDegrees)
            {
                StopCoroutine("RightTilt");
            }
            else
            {
                degreesActual--;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /* Property to get the tilt value only */
    public float GetFrontTiltDegrees()
    {
        return frontTiltDegrees;
    }
}
