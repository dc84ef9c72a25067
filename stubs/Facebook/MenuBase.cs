// Stand-in for the Facebook SDK's example base class Facebook.Unity.Example.MenuBase, which the
// project's copies of the SDK example menus derive from. There is no immediate-mode GUI here, so no
// button is ever pressed; a result is only logged.
using UnityEngine;

namespace Facebook.Unity.Example
{
	public abstract class MenuBase : MonoBehaviour
	{
		protected abstract void GetGui();

		protected bool Button(string label)
		{
			return false;
		}

		protected void HandleResult(IResult result)
		{
			Debug.Log(result == null ? "Null Response" : (result.Error ?? result.RawResult));
		}
	}
}
