/*
 * Each frame, turns this object's forward away from the currently rendering camera's view
 * direction, keeping the camera's up.
 */
using UnityEngine;
 
public class Billboard : MonoBehaviour {
 
    void Update() {
        if (Camera.current != null) {
            transform.LookAt(transform.position + Camera.current.transform.rotation * Vector3.back,
                             Camera.current.transform.rotation * Vector3.up);
        }
    }
}
