/// <summary>
/// Holds the integer result codes, 1 to 6, that other code compares against.
/// </summary>
public class PCode
{
    public static readonly int SUCCESS = 1;
    public static readonly int FAIL = 2;
    public static readonly int NO_MEMBER = 3;
    public static readonly int NO_STORE = 4;
    public static readonly int ALREADY_MEMBER = 5;
    public static readonly int NOT_UPDATE = 6;

	public PCode(){}
}
