/// <summary>
/// One friend of FB_Friends: the social-network id and the display name.
/// </summary>
public class FB_Friends_Data
{
	public string id;
	public string name;
}
