using UnityEngine;
public class ScreenShot : MonoBehaviour
{
	int id;
	private bool take;
	/// <summary>
	/// Values saved in the scene override these initializers, so changing a default here doesn't
	/// update existing components.
	/// </summary>
	public string keyToPress = "s";
	public int resolutionModifier = 2;
	public string prefix = "ss";
	void Start ()
	{
	}

	void Update()
	{
	}

	void OnPostRender()
	{
	}
}
