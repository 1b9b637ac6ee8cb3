/*
 * SelectionBase makes scene-view clicks on child objects select this object.
 */
using UnityEngine;

[SelectionBase]
public class WallSelector : MonoBehaviour {
    void Start ()
    {

    }

    void Update ()
    {
	
	}
}
