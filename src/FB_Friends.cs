/// <summary>
/// A friend list in the social network's JSON shape, {"data":[{"id":..,"name":..}]}; read and
/// written with JsonFx, which maps public fields.
/// </summary>
public class FB_Friends
{
	public FB_Friends_Data[] data;
}
