/*
 * Turns the axis input into a camera-relative movement vector and a mouse-look rotation, and
 * writes both to the Character on this object on every physics step. Start takes the main camera,
 * or logs a warning and falls back to world axes. The look and tilt angles are static, so every
 * instance shares and builds on the same values.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CharacterControllerUser : MonoBehaviour 
{

    public Camera relativeCamera;
    public Character Character;
	// Use this for initialization
	void Start () {
        if (Camera.main != null)
        {
            relativeCamera = Camera.main;
        }
        else
        {
            Debug.LogWarning("No main camera.", gameObject);
        }
        Character = GetComponent<Character>();
        if (relativeCamera != null) CameraController = relativeCamera.GetComponentInParent<CameraController>();

	}


    /// <summary>
    /// Static, so these angles are shared by all instances and are kept across their lifetimes.
    /// </summary>
    static float lookAngle=0;
    static float tiltAngle;
    private CameraController CameraController;

    void FixedUpdate()
    {
        

        Vector3 relativeDirection;
        // Read input

        float horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        float vertical = CrossPlatformInputManager.GetAxis("Vertical");

        if (relativeCamera != null)
        {
            // Zeroing y drops the camera's pitch, so looking down does not shorten forward
            // movement. Normalizing then restores unit length.
            var flatten = new Vector3(1, 0, 1);
            var relativeForward = Vector3.Scale(relativeCamera.transform.forward, flatten).normalized;
            var relativeRight = Vector3.Scale(relativeCamera.transform.right, flatten).normalized;

            relativeDirection = relativeForward * vertical + relativeRight * horizontal;
        }
        else
        {
            relativeDirection = (Vector3.forward * vertical) + (Vector3.right * horizontal);
        }

        // Full forward plus full right gives a length of about 1.41. Cutting it back to 1 keeps
        // diagonal movement from being faster.
        if (relativeDirection.magnitude > 1f)
        {
            relativeDirection.Normalize();
        }

        Character.MoveVector = relativeDirection;

        Character.ControlRotation = GetMouseRotationInput(1f, -75f, 45);
   
    }

    public Quaternion GetMouseRotationInput(float mouseSensitivity =1, float minTiltAngle = -75, float maxTiltAngle = 45)
    {

       float lookAxis = CrossPlatformInputManager.GetAxis("Mouse X");
       float tiltAxis = CrossPlatformInputManager.GetAxis("Mouse Y");

       lookAngle += lookAxis * mouseSensitivity;
       // The float remainder keeps the sign, so the angle stays within -360 to 360. For example,
       // 370 becomes 10 and -370 becomes -10.
       lookAngle %= 360;

       tiltAngle += tiltAxis * mouseSensitivity;
       tiltAngle %= 360;
       // Tilt is held within the min and max passed in, which are -75 and 45 from FixedUpdate.
       tiltAngle = MathfExtensions.ClampAngle(tiltAngle, minTiltAngle, maxTiltAngle);

       // Tilt is negated because a positive Euler x rotation pitches down in Unity, so moving the
       // mouse up looks up.
       return Quaternion.Euler(-tiltAngle, lookAngle, 0f);
   }
}
