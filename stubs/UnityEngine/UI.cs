// Stand-in for Unity's UI components: Text, and Button whose click runs the listeners that the scene wired.
using System;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
		public int fontSize;
	}

	public class Button : Behaviour {
		public Action onClick;
	}
}
