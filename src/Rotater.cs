/*
 * Spins the object every frame by RotationPerSecond degrees per second, independent of frame rate.
 */
using UnityEngine;

#region Rotater
public class Rotater : MonoBehaviour
{  
    public Vector3 RotationPerSecond;

    #region Update()
    void Update()
    {      
        transform.Rotate(RotationPerSecond * Time.deltaTime);
    }
    #endregion
}
#endregion
