using UnityEngine;

public class SplashTimer : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Time.time counts from app start, not scene load, so startup time eats into the 2.67 s.
        if (Time.time > 2.67f)
        {
            Application.LoadLevel("Main Menu");
        }
    }
}
