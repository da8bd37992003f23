/*
 * Keeps a list of press buttons and, on Start, hands each non-null one a reference to this list so
 * their clicks are routed through it. InitBtnMsgTarget sets the GameObject and method name that
 * receive a pressed button's id; with no target set, the id goes back to this GameObject as an
 * "OnBtnMsg" message.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PressButtonList
{
	public class SelectAdventureUI_PressButtonList : MonoBehaviour
	{
		public GameObject _target;
		public string callback_fuction_;
		
		[System.Serializable]
		public class EpisodeRewardButton
		{
			public SelectAdventureUI_PressButtonListObject _btn;
		}		

		public List<EpisodeRewardButton> btnList = new List<EpisodeRewardButton>();
		
		void Start() {
			foreach( EpisodeRewardButton child in btnList )
			{		
				if(null != child._btn)
				{
					child._btn.Init( this );
				}
			}	
		}
		
		public void InitBtnMsgTarget(GameObject target, string callback_function)
		{
			_target = target;
			callback_fuction_ = callback_function;
		}
		
		void OnbtnMsg(int id)
		{
			
		}
	}
}
