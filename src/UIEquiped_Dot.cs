/*
 * Keeps a weapon catalog dictionary and an interval field; Awake and Init have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEquiped_Dot : MonoBehaviour {
    private Dictionary<int, WeaponCatalogConfig> catalogConfig;
    private int interval;
    

    void Awake() {
    }
    
    public void Init() {

    }
}
