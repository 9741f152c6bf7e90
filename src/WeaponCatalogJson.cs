/// <summary>
/// Config/weapon_catalog stored as parallel arrays; row i is page i of the skill and weapon menu.
/// </summary>
[System.Serializable]
public class WeaponCatalogJson
{
    public int[] id;
    public int[] type;
    public int[] price;
    public string[] desc;
    public int[] order;
}
