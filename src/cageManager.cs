using UnityEngine;

// Sits on each cage button: the scale that the walls take when it is hit
public class cageManager : MonoBehaviour {

    public float cageSize;
}
