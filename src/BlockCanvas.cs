using UnityEngine;

/// <summary>
/// Has no behaviour of its own; all its Unity callbacks are empty.
/// </summary>
public class BlockCanvas : MonoBehaviour
{
    
	/// <summary>
	/// MonoBehaviour
	/// </summary>
	void Awake()
	{
        
	}

	/// <summary>
	/// MonoBehaviour
	/// </summary>
	void Start()
	{
        
	}
    
	/// <summary>
	/// MonoBehaviour
	/// </summary>
	void Update()
	{
        
	}
    
}
