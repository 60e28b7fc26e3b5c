// Part of the Unity engine stand-in: a nav mesh agent without a nav mesh, going straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;
        public float speed = 3.5f, stoppingDistance, angularSpeed = 120, acceleration = 8;
        public bool updatePosition = true, updateRotation = true, isStopped;
        public Vector3 velocity;

        /// <summary>
        /// This stub accepts any point and always returns true, unlike Unity, which returns false
        /// when the destination cannot be requested.
        /// </summary>
        public bool SetDestination(Vector3 target) { this.target = target; hasPath = true; return true; }
        public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
        Vector3 Flat() { var d = destination - transform.position; d.y = 0; return d; }
        public float remainingDistance { get { return Flat().magnitude; } }
        public Vector3 desiredVelocity
        {
            get
            {
                var d = Flat();
                return !isActiveAndEnabled || isStopped || d.magnitude <= stoppingDistance ? Vector3.zero : d.normalized * speed;
            }
        }

        void Update()
        {
            var d = Flat();
            velocity = Vector3.zero;
            if (!updatePosition || isStopped || d.magnitude <= stoppingDistance || Time.deltaTime <= 0) return;
            var step = Vector3.MoveTowards(Vector3.zero, d, speed * Time.deltaTime);
            transform.position += step;
            velocity = step / Time.deltaTime;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(d);
        }
    }
}
