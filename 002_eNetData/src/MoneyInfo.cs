/*
 * Serializable row pairing an integer money type with a name and icon.
 */
using System;

[Serializable]
public class MoneyInfo{
	public int		type                        		;
	public string	name			            	;
	public string   icon							;
}
