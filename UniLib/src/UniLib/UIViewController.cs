/*
 * Pairs a name with a full-screen root view that has the same name.
 */
using UnityEngine;

namespace UniLib
{
	public class UIViewController
	{
		public string name;
		public UIView view;

		public UIViewController(string name)
		{
			this.name = name;
			view = new UIView(new IntRect(0, 0, Screen.width, Screen.height), name);
		}
	}
}
