using UnityEngine;

public class FlareBillboard : MonoBehaviour 
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns to face the main camera each frame; Camera.main needs a camera tagged MainCamera.
        transform.LookAt(Camera.main.transform);
    }
}
