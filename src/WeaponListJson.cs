/// <summary>
/// Config/weapon_list stored as parallel arrays, where index i of each array is weapon i.
/// </summary>
[System.Serializable]
public class WeaponListJson
{
    public int[] id;
    public int[] type;
    public string[] prefab;
    public string[] audio;
    public int[] levelunlock;
}
