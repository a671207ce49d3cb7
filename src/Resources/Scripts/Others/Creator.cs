/*
 * Spawns the Controller prefab from Resources when no Controller instance exists, otherwise
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class Creator : MonoBehaviour {
    private void Awake() {
        if (Controller.Ins == null) {
            Instantiate(Resources.Load("Controller"));
        }
        else {
            Destroy(gameObject);
        }
    }
}
