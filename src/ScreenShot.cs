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
		// Numbering goes on after the screenshots already taken.
		while (System.IO.File.Exists(string.Format("{0}/{1}{2}.png", Application.persistentDataPath, prefix, id)))
			id++;
	}

	void Update()
	{
		if (Input.GetKeyDown(keyToPress))
			take = true;
	}

	// Taken once the frame is drawn.
	void OnPostRender()
	{
		if (take)
		{
			Application.CaptureScreenshot(prefix + id + ".png", resolutionModifier);
			id++;
			take = false;
		}
	}
}
