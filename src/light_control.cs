/*
 * Keeps the light's range at 15 for roughly the first 0.4 seconds and then sets it to 0.
 */
using UnityEngine;

public class light_control : MonoBehaviour
{
    public Light Light;
    private float timeout = 0.5f;


    void Start()
    { 
    
    }


    void Update()
    {
        // The timer starts at 0.5 and runs down to the 0.1 cutoff, which is where the 0.4 seconds
        // comes from.
        if(timeout > 0.1f )
        {
            timeout -= Time.deltaTime;
            Light.range = 15;
        }
        else
        {
            Light.range = 0;
        }
    }
}
