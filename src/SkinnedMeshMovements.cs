/*
 * Moves a Rigidbody between randomly chosen waypoints. Each frame it faces the current target and
 * sets a horizontal velocity, and it picks a new target once within 1 unit.
 */
using LunarCatsStudio.SuperCombiner;
using UnityEngine;

public class SkinnedMeshMovements : MonoBehaviour
{
    public float speed = 3.0F;            
    public Transform[] waypoints;         
    private Rigidbody rigidBody;          
    private int index;                    

    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();

        NewDestination();
    }

    void Update()
    {
        Vector3 distance = speed * Vector3.Normalize(waypoints[index].position - transform.position);
        // Zeroing y after scaling lowers the speed on slopes: with speed 3, offset (3,4,0) gives
        // (1.8,2.4,0), which flattens to (1.8,0,0).
        distance.y = 0;
        transform.rotation = Quaternion.LookRotation(distance);
        rigidBody.velocity = distance;
        if ((waypoints[index].position - transform.position).magnitude < 1)
            NewDestination();
    }

    void NewDestination()
    {
        index = Random.Range(0, waypoints.Length);
        rigidBody.velocity = Vector3.Normalize(waypoints[index].position - transform.position);
    }
}
