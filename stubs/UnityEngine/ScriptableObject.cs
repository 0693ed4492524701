// Stand-in for Unity's ScriptableObject: a data asset; a host makes one with CreateInstance (or new) and
// registers it as a resource (Host.RegisterResource).
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)System.Activator.CreateInstance(typeof(T), true);
		}
	}
}
