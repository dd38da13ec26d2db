using UnityEngine;


// |-----------------------------------------------------------------> 
// | 싱글톤을 쓰고 싶은데 MonoBehaviour 상속해야 할 때.
// | 사용할 클래스에 아래 구문 추가. 
// | public class rhutm_game : SingletonComponent<rhutm_game>
// | rhutm_game rhutm_game.Instance.isPlaying;
// |-----------------------------------------------------------------> 
////////////////////////////////////////////////////////////////////////////////
// SingletonComponent 
public abstract class SingletonComponent<T> : SingletonComponent where T : MonoBehaviour
{
	/// <summary>
	/// Stays null until some object's Awake calls Setup. It is never found or created on demand.
	/// </summary>
	static T	instance;

	protected SingletonComponent () // <- 생성자 주석하지 마세요.
	{

	}

	public static T Instance
	{
		get { return instance; }
	}

	public override void		Setup()
	{
		// A later Awake replaces the earlier instance. The older object lives on but is no longer
		// returned.
		if ((UnityEngine.Object)instance != this)
			instance = this as T;
	}

	public override void		Clear()
	{
		// Only the registered object clears it, so destroying a replaced one keeps the current
		// instance.
		if ((UnityEngine.Object)instance == this)
			instance = null;
	}
}

//////////////////////////////////////////////////////////////////////////////// 

public abstract class SingletonComponent : MonoBehaviour
{
	public abstract void	Setup();
	public abstract void	Clear();

	protected SingletonComponent() // <- 생성자 주석하지 마세요.
	{

	}
	
	protected virtual void	Awake()
	{
		Setup();
	}
	
	protected virtual void	OnDestroy()
	{
		Clear();
	}
}
