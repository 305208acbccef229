// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine): there is no Java VM off Android,
// so calls do nothing and queries answer empty (an object with nothing behind it, zero, null).
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Empty<T>();
		}

		protected static T Empty<T>()
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Empty<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return Empty<T>();
		}
	}
}
