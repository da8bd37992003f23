/*
 * A button that, once Init runs, sends its own click to its OnBtnMsg, which forwards _id to the
 * list's target callback, or to the list's GameObject as "OnBtnMsg" when no target is set.
 */
using UnityEngine;

namespace PressButtonList
{
	public class SelectAdventureUI_PressButtonListObject : UIButtonMessage
	{

		public int _id;
		private SelectAdventureUI_PressButtonList button_List_component;
		
		public void Init(SelectAdventureUI_PressButtonList comp)
		{
			button_List_component = comp;
			// Targeting its own GameObject makes the inherited UIButtonMessage deliver the click
			// to this component's OnBtnMsg.
			target = gameObject;
			functionName = "OnBtnMsg";
		}
		
		void OnBtnMsg()
		{
			if(null != button_List_component)
			{
				if(null == button_List_component._target)
				{
					button_List_component.gameObject.SendMessage("OnBtnMsg", _id);
				}
				else
				{	
					button_List_component._target.SendMessage(button_List_component.callback_fuction_, _id);
				}
			}
		}
	}
}
