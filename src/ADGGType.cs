using UnityEngine;

public class ADGGType : MonoBehaviour
{
    void Awake()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The short delay lets ADManager set ggtype in its Start before this reads it; with type 0 the
    /// object is hidden.
    /// </summary>
    private void OnEnable()
    {
        Invoke("hideIfNoAds",0.01f);
    }
    void hideIfNoAds()
    {
        if (ADManager._instance.ggtype == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
