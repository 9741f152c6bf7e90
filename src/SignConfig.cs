/// <summary>
/// One sign-in day's reward: its kind and quantity.
/// </summary>
[System.Serializable]
public class SignConfig
{
    public int date;
    public int type;
    public int quantity;
}
