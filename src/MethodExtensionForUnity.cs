using UnityEngine;

public static class MethodExtensionForUnity {

	/// <summary>
	/// Version of GetComponent which checks if component already exists on said gameobject
	/// </summary>
	public static T GetOrAddComponent<T>(this Component child, bool set_enable = false) where T : Component
	{
		T result = child.GetComponent<T>();
		if (result == null)
		{
			result = child.gameObject.AddComponent<T>();
		}
		Behaviour casted_result = result as Behaviour;
		if ( set_enable && casted_result != null )
		{
			casted_result.enabled = true;
		}
		return result;
	}

	/// <summary>
	/// Version of GetComponent which checks if component already exists on said gameobject
	/// </summary>
	public static T GetOrAddComponent<T>(this GameObject go) where T : Component
	{

		T result = go.transform.GetComponent<T>();
		if (result == null)
		{
			result = go.AddComponent<T>();
		}
		Behaviour casted_result = result as Behaviour;
		// Always enables a Behaviour, including one that was found disabled.
		if( casted_result != null )
		{
			casted_result.enabled = true;
		}
		return result;
	}

	//Recursively apply a function to a GameObject and all of its children.
	public static void walk(this GameObject o, System.Action<GameObject> f)
	{
		// f runs on a parent before its children. childCount is read after f, so children f adds
		// to o are visited too.
		f(o);
		int count = o.transform.childCount;
		for (int i = 0; i < count; i++)
			walk(o.transform.GetChild(i).gameObject, f);
	} 

	//Vector3与Vector2之间的转换
	//将Vector3里面的x，y值转换为新的Vector2类型，其中z轴中的值无视，只取x，y轴的值。

	public static Vector2 ToVec2(this Vector3 vector3){
		return new Vector2 (vector3.x,vector3.y);
	}
	//将Vector2里面的x，y值转换为新的Vector3类型，z轴为0。
	public static Vector3 ToVec3(this Vector2 vector2){
		// z is 0.
		return new Vector3 (vector2.x,vector2.y);
	}
}
