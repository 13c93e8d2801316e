/*
 * Turns this object's transform to follow the device gyroscope. AttachGyro captures a reference
 * from the screen orientation, then the device attitude, then the object's heading, in that order,
 * because each step reads what the one before set. While attached, Update eases the rotation
 * toward the converted attitude every frame, and ForceUpdate applies it at once. DetachGyro only
 * stops the per-frame update.
 */
using UnityEngine;

public class GyroController : MonoBehaviour
{
    readonly Quaternion baseIdentity = Quaternion.Euler(90f, 0, 0);
    readonly Quaternion landscapeRight = Quaternion.Euler(0, 0, 90f);
    readonly Quaternion landscapeLeft = Quaternion.Euler(0, 0, -90f);
    readonly Quaternion upsideDown = Quaternion.Euler(0, 0, 180f);

    Quaternion cameraBase = Quaternion.identity;
    Quaternion calibration = Quaternion.identity;
    Quaternion baseOrientation = Quaternion.Euler(90f, 0, 0);
    Quaternion baseOrientationRotationFix = Quaternion.identity;

    Quaternion referanceRotation = Quaternion.identity;

    bool isGyroEnabled = false;

    public float LerpSpeed = 1f;

    /// <summary>
    /// If you want to update position of the camera do it after this function has been called in the update method.
    /// </summary>
    protected void Update()
    {
        if (isGyroEnabled)
        {
            // Slerp covers a fraction Time.deltaTime * LerpSpeed of the remaining turn each frame,
            // so a higher LerpSpeed tracks the device faster; at 60 frames per second and
            // LerpSpeed 1 that is about 1/60 per frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude) * GetRotFix()), Time.deltaTime * LerpSpeed);
        }
    }

    /// <summary>
    /// If you want to update position of the camera immediately do it after calling this method.
    /// </summary>
    public void ForceUpdate()
    {
        transform.rotation = cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude) * GetRotFix());
    }

    public void AttachGyro()
    {
        isGyroEnabled = true;
        // Order matters: calibration uses the rotation fix set here, and the reference rotation
        // uses both baseOrientation and calibration.
        ResetBaseOrientation();
        UpdateCalibration(true);
        UpdateCameraBaseRotation(true);
        RecalculateReferenceRotation();
    }

    public void DetachGyro()
    {
        isGyroEnabled = false;
    }
    /// <summary>
    /// Update the gyro calibration.
    /// </summary>
    void UpdateCalibration(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            // Projects the device's backward axis onto the XY plane to keep only its heading; when
            // that projection is zero, calibration falls back to identity.
            var fw = (Input.gyro.attitude) * (-Vector3.forward);
            fw.z = 0;
            if (fw == Vector3.zero)
            {
                calibration = Quaternion.identity;
            }
            else
            {
                calibration = (Quaternion.FromToRotation(baseOrientationRotationFix * Vector3.up, fw));
            }
        }
        else
        {
            calibration = Input.gyro.attitude;
        }
    }
    /// <summary>
    /// Update the camera base rotation.
    /// </summary>
    /// <param name='onlyHorizontal'>
    /// Only yaw.
    /// </param>
    void UpdateCameraBaseRotation(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            // Keeps only the horizontal part of the object's forward, so the camera base is a pure
            // yaw; looking straight up or down gives identity.
            var fw = transform.forward;
            fw.y = 0;
            if (fw == Vector3.zero)
            {
                cameraBase = Quaternion.identity;
            }
            else
            {
                cameraBase = Quaternion.FromToRotation(Vector3.forward, fw);
            }
        }
        else
        {
            cameraBase = transform.rotation;
        }
    }

    private static Quaternion ConvertRotation(Quaternion q)
    {
		// Negates z and w to carry the gyro attitude from its right-handed frame into Unity's
		// left-handed frame.
		return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    Quaternion GetRotFix()
    {
        // Roll applied after the attitude for the current screen orientation: none in portrait or
        // any other orientation, plus or minus 90 degrees in landscape, 180 upside down.
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            return Quaternion.identity;
        }
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            return landscapeLeft;
        }
        if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            return landscapeRight;
        }
        if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            return upsideDown;
        }
        return Quaternion.identity;
    }

    void ResetBaseOrientation()
    {
        baseOrientationRotationFix = GetRotFix();
        baseOrientation = baseOrientationRotationFix * baseIdentity;
    }

    void RecalculateReferenceRotation()
    {
        // Inverts base orientation and calibration so that the attitude at attach time maps back
        // onto the camera base.
        referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
    }
}
