using UnityEngine;

// Sits on each wave button: the wave it starts, so wave n selects level n*10+1
public class menuManager : MonoBehaviour {

    public int waveNum;
}
