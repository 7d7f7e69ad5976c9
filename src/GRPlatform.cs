/*
 * On Awake it removes its whole object when RemoveObject is true. RemoveObject returns false, so
 * only this component is destroyed.
 */
using UnityEngine;

public class GRPlatform : MonoBehaviour
{
    void Awake()
    {
        if (RemoveObject())
        {
            Destroy(gameObject);
        }
        else
        {
           Destroy(this);
        }
    } 

    public bool RemoveObject()
    {       
        return false;      
    }
}
