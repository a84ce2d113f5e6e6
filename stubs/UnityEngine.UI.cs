// Stand-in for Unity's UnityEngine.UI (uGUI): only the Text member the scripts use.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
	}
}
