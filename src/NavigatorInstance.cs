using UnityEngine;

using UnityEngine.AI;



/// <summary>
/// Wraps a NavMeshAgent for an owner and removes itself once the owner is destroyed.
/// </summary>
public class NavigatorInstance : MonoBehaviour {



    public GameObject Owner;

    public NavMeshAgent Navigator;



	// Use this for initialization

	void Start () {

		Navigator = gameObject.GetComponent<NavMeshAgent>();

	}

	

    public void SetDestination( Vector3 target  )

    {

        // Calls made before Start, or without an agent, are ignored.
        if (Navigator)

        {

            Navigator.SetDestination(target);

        }

    }



    public Vector3 GetDirection()

    {

        if (Navigator)

        {

            //Vector will contain the direction of the enemy.

            return Navigator.velocity.normalized;     

        }



        // With no agent there is no direction, so zero is returned.
        return Vector3.zero;

    }



	// Update is called once per frame

	void Update () {



        if (Owner == null)

        {

            Destroy(gameObject);

        }		

	}

}
