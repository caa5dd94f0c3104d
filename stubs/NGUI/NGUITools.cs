// Stand-in for NGUI's NGUITools and EventDelegate, as the app's scripts call them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go) go.SetActive(state);
	}

	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		return go;
	}

	// The engine stand-in destroys at once and takes the object from its parent, so the parent's children no longer
	// count it.
	public static void Destroy(Object obj) { Object.Destroy(obj); }
}

// A method of a script to call on a click, with the values of its parameters.
public class EventDelegate
{
	public class Parameter
	{
		public Object obj;
	}

	readonly MonoBehaviour target;
	readonly MethodInfo method;
	public Parameter[] parameters;

	public string methodName { get { return method.Name; } }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		method = target.GetType().GetMethod(methodName);
		parameters = method.GetParameters().Select(p => new Parameter()).ToArray();
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public void Execute() { method.Invoke(target, parameters.Select(p => (object)p.obj).ToArray()); }
}
