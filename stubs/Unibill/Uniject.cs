// Stand-in for Uniject (Unibill's helper library): the logger interface and its engine logger,
// which writes to Debug.Log.
namespace Uniject
{
	public interface ILogger
	{
		void Log(string message);
	}
}

namespace Uniject.Impl
{
	public class UnityLogger : Uniject.ILogger
	{
		public void Log(string message)
		{
			UnityEngine.Debug.Log(message);
		}
	}
}
