using System;
using UnityEngine;

[Serializable]
public partial class navigation : MonoBehaviour
{
    public NavMeshAgent nav;
    public Transform target;

    public void Start()
    {
    }

    public void Update()
    {
        // Resets the destination every frame, so the agent follows the target as it moves; both
        // fields must be assigned.
        nav.destination = target.position;
    }

    public void Main()
    {
    }
}
