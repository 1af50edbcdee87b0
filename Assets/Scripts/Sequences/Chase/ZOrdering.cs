using UnityEngine;

namespace ChaseSequence
{
    public class ZOrdering : MonoBehaviour
    {

        Transform cachedTransform;
        // Use this for initialization
        void Start()
        {
            cachedTransform = transform;
        }

        // Update is called once per frame
        void Update()
        {

            var p = cachedTransform.position;

            if (Mathf.Approximately(p.z, p.y))
                return;
            // Z tracks y so depth follows screen height; matching values skip the write.
            p.z = p.y;
            cachedTransform.position = p;
        }
    }
}
