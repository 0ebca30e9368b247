using UnityEngine;



/// <summary>
/// Hides its object two seconds after it starts.
/// </summary>
public class splash : MonoBehaviour {

	// Use this for initialization

	void Start () {

        Invoke("disappear",2f);

	}

    void disappear()

    {

        gameObject.SetActive(false);

    }

	// Update is called once per frame

	void Update () {

		

	}

}
