// For more generic singleton pattern, Check http://wiki.unity3d.com/index.php/Singleton
public class Singleton<T> where T : new()
{
	private static T mInstance = default(T);
	
	public static T Instance
	{
		get
		{
			// Created on first access with T's parameterless constructor.
			if (mInstance == null)
			{
				mInstance = new T();
			}
			
			return mInstance;
		}
	}
}
