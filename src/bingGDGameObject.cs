using UnityEngine;

public class bingGDGameObject : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        int haspaynoad = PlayerPrefs.GetInt("pay_noad");
        if (haspaynoad == 1)
        {
            gameObject.active = false;
        }
        print("==haspaynoad==" + haspaynoad);
        // Registers even when already hidden. Dictionary.Add throws if this object is added twice.
        PayManager._instance.noad_bind_object.Add(gameObject, 1);
    }

}
