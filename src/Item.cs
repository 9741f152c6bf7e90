/*
 * A MonoBehaviour base that only adds a settable angle value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Item : MonoBehaviour {
    public float angle { get; set; }
}
