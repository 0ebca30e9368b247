/*
 * Hides its own GameObject two seconds after Start.
 */
using UnityEngine;

public class loadingEnable : MonoBehaviour {
    private void Start() {
        Invoke("disappear", 2);
    }
    void disappear() {
        gameObject.SetActive(false);
    }
}
