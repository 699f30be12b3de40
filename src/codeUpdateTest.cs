/*
 * Switches to the AutoUpdate scene as soon as it starts.
 */
using UnityEngine;

public class codeUpdateTest : MonoBehaviour {
   
    void Start () {
        Application.LoadLevel("AutoUpdate");
    }

    
}
