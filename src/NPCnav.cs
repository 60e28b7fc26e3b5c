using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class NPCnav : MonoBehaviour
{
    /// <summary>
    /// Each frame the agent plans the path and moves the position, and NPCcontroller receives the
    /// desired velocity to animate with.
    /// </summary>
    public NPCcontroller Character; // Character script that should be moved to the NavMeshAgent velocity.
    public    Transform target;  // Target to navigate to.

    
    public  NavMeshAgent agent { get; private set; } // The NavMeshAgent component.

   
    void Start()
    {
         agent = GetComponentInChildren<NavMeshAgent>();
        Character = GetComponent<NPCcontroller>();
       
        // The agent moves the position only; turning is left to the character.
        agent.updateRotation = false;
        agent.updatePosition = true;

    }
    void Update()
    {
        if (target != null)
        {
            // The destination is refreshed every frame so a moving target, such as the player, is
            // tracked.
            agent.SetDestination(target.position);
            // The older townsperson has no NPCcontroller: the agent alone moves him.
            if (Character == null) return;

            // Within stopping distance, or while canWalk is false, a zero velocity is sent so the
            // character stands.
            if (agent.remainingDistance > agent.stoppingDistance)
            {

                if (Character.canWalk)
                {
                    Character.canWalk = true;
                    Character.value = agent.desiredVelocity;
                }
                else {
                    Character.value = Vector3.zero;
                }
              

            }

            else
                Character.value = Vector3.zero;


        }

    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public Transform GetCurrentTarget()
    {
        return this.target;
    }
}
