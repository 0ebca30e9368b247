using UnityEngine;

public class TranslateObject : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Translates this subtree once, at Start. Later enables do not translate it again.
        LanguageManager._instance.changeTextPart(gameObject);
    }

    private void OnEnable()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	
}
