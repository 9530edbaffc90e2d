using UnityEngine;

/// <summary>
/// Base of the managers reached as Singleton&lt;T&gt;.Instance: the first active object of the type,
/// else a new object named after the type. A destroyed instance is looked up again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInstance;

	public static T Instance
	{
		get
		{
			if(mInstance == null)
			{
				mInstance = (T)FindObjectOfType(typeof(T));
				
				if(mInstance == null)
				{
					GameObject singleton = new GameObject(typeof(T).Name);
					mInstance = singleton.AddComponent<T>();
				}
			}
			return mInstance;
		}
	}
}
