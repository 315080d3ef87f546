using UnityEngine;

// Sits on each level prefab: how long the level lasts and which level follows it
public class levelConfig : MonoBehaviour {

    //Seconds on the level timer before the bonus of its stage
    public float timeLimit;

    //Prefab of the level that comes after this one
    public GameObject nextLevel;
}
