/*
 * Serializable label paired with a button click event to invoke.
 */
using UnityEngine;
using System;

using eNetData;
using eNetData.Common;

[System.Serializable]
public class ShopItem
{
	public string label;
	public UnityEngine.UI.Button.ButtonClickedEvent thingToDo;
}
