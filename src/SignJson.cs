/// <summary>
/// Config/sign_list stored as parallel arrays, where index i of each array is one sign-in day.
/// </summary>
[System.Serializable]
public class SignJson
{
    public int[] date;
    public int[] type;
    public int[] quantity;
}
