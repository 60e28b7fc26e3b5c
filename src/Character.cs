/*
 * Each frame, Update scales the length of MoveVector by sprintSpeed, sends that raw value to the
 * Animator, and picks a target speed of zero, walk, jog or sprint. UpdateHorizontalSpeed eases
 * toward that target, UpdateRotation turns the body, then CharacterController.Move applies the
 * motion. MoveVector and ControlRotation are only read here.
 */
using UnityEngine;

/// <summary>
/// The player's walking controller. It moves the CharacterController along MoveVector at walk, jog
/// or sprint speed, and turns toward the movement or to the yaw of ControlRotation.
/// </summary>
public class Character : MonoBehaviour
{
    CharacterController controller;
    Animator Animator;

    [SerializeField, Tooltip("In meters/second, [0, Infinity)")]
    float acceleration = 10f;

    [SerializeField, Tooltip("In meters/second, [0, Infinity)")]
    float walkSpeed = 2f;

    [SerializeField, Tooltip("In meters/second, [0, Infinity)")]
    float jogSpeed = 4f;

    [SerializeField, Tooltip("In meters/second, [0, Infinity)")]
    float sprintSpeed = 6f;

    [SerializeField, Tooltip("How fast the character rotates around the Y axis. Value of 0 disables Rotation Smoothing")]
    float rotationSmoothing = 15f;
    [SerializeField, Tooltip("Turn to the yaw of ControlRotation instead of the movement.")]
    bool useControlRotation = false;
    [SerializeField]
    bool orientRotationToMovement = true;

    public Vector3 MoveVector;
    public Quaternion ControlRotation = Quaternion.identity;

    private float targetHorizontalSpeed;
    private float currentHorizontalSpeed;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
        Animator = GetComponent<Animator>();
    }

    void Update()
    {
        // A full axis sprints and a light push walks.
        var hSpeedValue = MoveVector.magnitude * sprintSpeed;
        if (Animator != null)
        {
            Animator.SetFloat("HorizontalSpeed", hSpeedValue);
        }

        // With the default speeds, a MoveVector of length 0.5 gives 3, above walkSpeed 2 but not
        // above jogSpeed 4, so the target is 4; length 0.3 gives 1.8 and walks.
        if (hSpeedValue < Mathf.Epsilon)
        {
            targetHorizontalSpeed = 0;
        }
        else if (hSpeedValue <= walkSpeed)
        {
            targetHorizontalSpeed = walkSpeed;
        }
        else if (hSpeedValue <= jogSpeed)
        {
            targetHorizontalSpeed = jogSpeed;
        }
        else
        {
            targetHorizontalSpeed = sprintSpeed;
        }

        UpdateHorizontalSpeed();
        UpdateRotation(hSpeedValue);

        if (controller != null && controller.enabled && hSpeedValue >= Mathf.Epsilon)
        {
            controller.Move(MoveVector.normalized * currentHorizontalSpeed * Time.deltaTime);
        }
    }

    void UpdateHorizontalSpeed()
    {
        // Within 0.1 of the target the speed snaps to it, so it settles exactly instead of
        // stepping past and back.
        if (Mathf.Abs(currentHorizontalSpeed - targetHorizontalSpeed) < .1f)
        {
            currentHorizontalSpeed = targetHorizontalSpeed;
            return;
        }
        var acc = currentHorizontalSpeed < targetHorizontalSpeed;
        currentHorizontalSpeed += acceleration * Mathf.Sign(targetHorizontalSpeed - currentHorizontalSpeed) * Time.deltaTime;
        // Clamping at the target stops a step from overshooting; with acceleration 10 and a 0.02 s
        // frame the speed moves 0.2 per frame, so walk 2 to sprint 6 takes 20 frames.
        currentHorizontalSpeed = acc ? Mathf.Min(currentHorizontalSpeed, targetHorizontalSpeed) : Mathf.Max(currentHorizontalSpeed, targetHorizontalSpeed);
    }

    void UpdateRotation(float hSpeedValue)
    {
        Vector3 look;
        if (useControlRotation)
        {
            look = ControlRotation * Vector3.forward;
            look.y = 0;
        }
        else if (orientRotationToMovement && hSpeedValue >= Mathf.Epsilon)
        {
            look = new Vector3(MoveVector.x, 0, MoveVector.z);
        }
        else
        {
            return;
        }
        // LookRotation needs a non-zero direction, so a control rotation looking straight down
        // leaves the facing as it is.
        if (look.sqrMagnitude < Mathf.Epsilon)
        {
            return;
        }
        var rot = Quaternion.LookRotation(look, Vector3.up);
        // Each frame Slerp covers rotationSmoothing times deltaTime of the remaining turn, 15 by
        // 0.02 giving 0.3 of it; zero or less snaps at once.
        transform.rotation = rotationSmoothing > 0 ? Quaternion.Slerp(transform.rotation, rot, rotationSmoothing * Time.deltaTime) : rot;
    }
}
