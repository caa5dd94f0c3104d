// Stand-in for Unity's UnityEngine.UI (Button, Text) and UnityEngine.SceneManagement, as the ads demo's scripts call
// them: a button keeps its listeners and the host's click runs them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();

			public void AddListener(Action call) { listeners.Add(call); }

			public void RemoveAllListeners() { listeners.Clear(); }

			public void Invoke() { foreach (Action call in listeners.ToList()) call(); }
		}
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadSceneAsync(string sceneName) { Engine.RequestLoad(sceneName); }

		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
