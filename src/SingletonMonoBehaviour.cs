using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : Component
{
	// Static instance of SingletonMonoBehaviour
	private static T instance;

	// Static access property for each inherited SingletonMonoBehaviour
	public static T Instance
	{
		get
		{
			// Check that your SingletonMonoBehaviour has been initialized 
			if (instance == null)
			{
				// Searches the scene first. AddComponent runs Awake at once, which registers the
				// new component and calls Init before the assignment here.
				instance = FindObjectOfType(typeof(T)) as T;
				
				if (instance == null)
				{
					// Create the new Component
					instance = (new GameObject(typeof(T).ToString())).AddComponent<T>();
				}
			}
			
			return instance;
		}
	}

	public static bool	IsInit
	{
		get { return (instance != null); }
	}

	// SingletonMonoBehaviour Initialization-method if you need some Initial Setup in your Singletons (refference to other objects, e.g...)
	public abstract void Init();

	// Called by base awake
	public virtual void Awake()
	{
		// Make sure we got only one instance of our MonoBehaviour running in our game!
		if (instance == null || instance == this)
		{
			instance = this as T;
			Init();
		}
		else
		{
			// A second copy destroys its whole GameObject, not just this component.
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Cleared on quit, so a later Instance call would search for or create an object again.
	/// </summary>
	public virtual void	OnApplicationQuit()
	{
		// release reference on exit
		instance = null;
	}
	
	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
