/// <summary>
/// A plain int holder: the value is kept as it is.
/// </summary>
public class FakeInt
{
    private int value;

    public FakeInt()
    {
    }

    public FakeInt(int value)
    {
        this.value = value;
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }

    public string GetString()
    {
        return value.ToString();
    }
}
