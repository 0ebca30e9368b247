using UnityEngine;
using UnityEngine.UI;

public class TranslateObject_enable : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        

    }

    private void OnEnable()
    {
        // Runs on every enable, including the first one before Start.
        changetext();
    }

	private void changetext()
	{
		// Requires a Text component on this object itself.
		print(transform.GetComponent<Text>().text);
		LanguageManager._instance.changeTextPart(gameObject);

     
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
