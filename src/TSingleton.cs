/*
 * Lazily builds one instance of T per generic type by calling its non-public parameterless
 * constructor through reflection, guarded by a lock with a double null check.
 */
using System.Reflection;

public class TSingleton<T>
{
	private static T s_Instance;
	public static T Singleton
	{
		get 
		{
			if (s_Instance == null)
			{
				lock (SyncRoot)
				{
					if(s_Instance == null)
					{ 
						ConstructorInfo Ctor = typeof(T).GetConstructor(
							BindingFlags.Instance | BindingFlags.NonPublic,
							null, EmptyTypes, null);
						// Only non-public constructors are searched, so a type with just a public
						// one throws here.
						if (Ctor == null)
							throw new System.InvalidOperationException("class must contain a private constructor");
						s_Instance = (T)Ctor.Invoke(null);
					}
				}
			}
			return s_Instance;
		}
	}

	private static object SyncRoot = new object();
	public static readonly System.Type[] EmptyTypes = new System.Type[0];
}
