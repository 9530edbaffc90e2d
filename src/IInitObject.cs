/// <summary>
/// An object that puts its fields back to their starting state in Init.
/// </summary>
public interface IInitObject
{
	void Init();
}
