// Stand-in for Unity's NavMeshAgent: walks straight over x/z toward its destination.

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private bool _hasPath;
        private Vector3 _destination;

        [field: SerializeField] public float speed { get; set; } = 3.5f;
        [field: SerializeField] public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }

        /// <summary>
        /// Always accepts and returns true here, even with no reachable path. Unity returns false
        /// when the destination can't be requested.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        internal void Move(float deltaTime)
        {
            Vector3 toGo = Flat(_destination - transform.position);
            float distance = toGo.magnitude;
            if (!_onEnabled || !_hasPath || isStopped || distance <= Mathf.Max(stoppingDistance, 1e-3f))
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 direction = toGo / distance;
            transform.position += direction * Mathf.Min(speed * deltaTime, distance);
            transform.rotation = Quaternion.LookRotation(direction);
            velocity = direction * speed;
        }

        private static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }
    }
}
