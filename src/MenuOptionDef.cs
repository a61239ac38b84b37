/*
 * Serializable menu option made of a text ID plus a list of MenuActionDef actions.
 */
using System.Collections.Generic;

namespace Sellaren
{
	[System.Serializable]
	public struct MenuOptionDef
	{
		public string textId;
		public List<MenuActionDef> actions;
	}
}
