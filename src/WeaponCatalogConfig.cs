/// <summary>
/// One weapon type of the menu: its lottery price and the language key of its name.
/// </summary>
[System.Serializable]
public class WeaponCatalogConfig
{
    public int id;
    public int type;
    public int price;
    public string desc;
    public int order;
}
