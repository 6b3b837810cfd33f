using UnityEngine;
using System;

/// <summary>
/// Bounded look: speed is scaled by a resistance curve away from the rest pose, and idle input
/// within 2 degrees snaps back to it.
/// </summary>
public class CameraLook : MonoBehaviour
{
    public AnimationCurve resistanceDropOffCurveHorizontal;
    public AnimationCurve resistanceDropOffCurveVertical;
    public float horizontalAngleBoundsLimit; // on each side!
    public float verticalAngleBounds;
    public float rotateSpeed;

    /// <summary>
    /// Yaw and pitch use local axes, which can add roll, so roll is cleared last.
    /// </summary>
    void LateUpdate()
    {
        LookHorizontally();
        LookVertically();
        resetRoll();
    }

    private void LookHorizontally() {
        float HorizontalInputAxis = Input.GetAxis("Horizontal");
            float angleY = transform.rotation.eulerAngles.y;

        float actualRotateSpeed = rotateSpeed * HorizontalInputAxis;
        bool doRotation = true;

        // Convert all inputs to degrees
        if(angleY > 180) {
            // eulerAngles reports 0 to 360; this maps it to -180 to 180, e.g. 350 becomes -10.
            angleY = angleY - 360f;
        }

        // Idle and within 2 degrees: snap exactly to rest and skip the curve rotation.
        if(HorizontalInputAxis == 0 && Mathf.Abs(angleY) < 2) {
            if(angleY != 0) {
                transform.Rotate(0f, -angleY, 0);
            }
            doRotation = false;
        }

        // Set resistance if the yAngle is near the characters yAngle
        if(angleY > 0) {
            if(HorizontalInputAxis > 0) {
                if (angleY < horizontalAngleBoundsLimit) {
                    // The curve input is limit/angle, large near center and 1 at the bound; e.g.
                    // limit 30, angle 10 gives Evaluate(3).
                    actualRotateSpeed = resistanceDropOffCurveHorizontal.Evaluate(horizontalAngleBoundsLimit / angleY) * rotateSpeed;
                } else {
                    doRotation = false;
                }
            } else { // input to allow rotation back inwards, even if bound, incase player is catupling.
                // Also runs with zero input, so an idle camera drifts back toward center at curve
                // speed.
                actualRotateSpeed = resistanceDropOffCurveHorizontal.Evaluate(horizontalAngleBoundsLimit / angleY) * -rotateSpeed;
                
            }
        } else if(angleY < 0) {
            if(HorizontalInputAxis < 0) {
                if(angleY > -horizontalAngleBoundsLimit) {
                    // Once off center only the input's sign matters; its magnitude is replaced by
                    // the curve value.
                    actualRotateSpeed = resistanceDropOffCurveHorizontal.Evaluate(horizontalAngleBoundsLimit / Mathf.Abs(angleY)) * -rotateSpeed;
                } else {
                    doRotation = false;
                }
            } else { // input to allow rotation back inwards, even if bound, incase player is catupling.
                actualRotateSpeed = resistanceDropOffCurveHorizontal.Evaluate(horizontalAngleBoundsLimit / Mathf.Abs(angleY)) * rotateSpeed;
            }
        }

        // Apply changes
        if(doRotation) { 
            transform.Rotate(0, actualRotateSpeed, 0);
        }
    }

    private void LookVertically() {
        float VerticalInputAxis = Input.GetAxis("Vertical");
            float angleX = transform.rotation.eulerAngles.x;

        float actualRotateSpeed = -rotateSpeed * VerticalInputAxis; // Reversed for vertical
        bool doRotation = true;

        // Rest pitch is 15 degrees; angleX is the offset from it, so the snap returns x to 15.
        angleX = angleX - 15f; // Housekeeping

        // Convert all inputs to degrees
        if(angleX > 180) {
            angleX = angleX - 360f;
        }

        if(VerticalInputAxis == 0 && Mathf.Abs(angleX) < 2) {
            if(angleX != 0) {
                transform.Rotate(-angleX, 0, 0);
            }
            doRotation = false;
        }

        // Set resistance if the xAngle is near the characters xAngle
        if(angleX > 0) {
            // Positive x rotation pitches down, so input signs are flipped relative to yaw.
            if(VerticalInputAxis < 0) { // Reversed for vertical
                if (angleX < verticalAngleBounds) {
                    // angleX is positive here, so the division never hits zero.
                    actualRotateSpeed = resistanceDropOffCurveVertical.Evaluate(verticalAngleBounds / angleX) * rotateSpeed;
                } else {
                    doRotation = false;
                }
            } else { // input to allow rotation back inwards, even if bound, incase player is catupling.
                actualRotateSpeed = resistanceDropOffCurveVertical.Evaluate(verticalAngleBounds / angleX) * -rotateSpeed;
            }
        } else if(angleX < 0) {
            if(VerticalInputAxis > 0) { // Reversed for vertical
                if(angleX > -verticalAngleBounds) {
                    actualRotateSpeed = resistanceDropOffCurveVertical.Evaluate(verticalAngleBounds / Mathf.Abs(angleX)) * -rotateSpeed;
                } else {
                    doRotation = false;
                }
            } else { // input to allow rotation back inwards, even if bound, incase player is catupling.
                actualRotateSpeed = resistanceDropOffCurveVertical.Evaluate(verticalAngleBounds / Mathf.Abs(angleX)) * rotateSpeed;
            }
        }

        // Apply changes
        if(doRotation) { 
            transform.Rotate(actualRotateSpeed, 0, 0);
        }
        
    }

    /// <summary>
    /// Rewrites the rotation through Euler angles with z forced to 0.
    /// </summary>
    private void resetRoll() {
        float rotationZ = transform.rotation.eulerAngles.z;
        if(rotationZ != 0) {
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
        }
    }
}
