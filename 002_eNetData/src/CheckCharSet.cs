/*
 * Checks and cleans text against lists of inclusive character ranges. CharRange tests one range,
 * and CheckCharSet accepts a character if any of its ranges contains it. LocaleCharSet holds one
 * set for names and one for chat, and EnglishCharSet fills both for English. A set with no ranges
 * accepts every character, so a locale that adds none puts no limit on input.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CharRange {

	private char _low;
	private char _high;

	public CharRange() { }
	public CharRange( char lo, char hi ) {
		this._low = lo;
		this._high = hi;
	}

	public bool IsRange( char ch ) {
		return (_low <= ch && ch <= _high);
	}
}

public class CheckCharSet {

	private List<CharRange> _checkList = new List<CharRange>();

	public CheckCharSet() { }

	public void Clear() {
		_checkList.Clear();
	}

	public bool IsValid( char ch ) {
		if( _checkList.Count <= 0 ) return true;
		for( int i = 0; i < _checkList.Count; ++i ) {
			if( _checkList[i].IsRange( ch ) ) {
				return true;
			}
		}
		return false;
	}

	public void AddCharRange( char low, char high ) {
		_checkList.Add( new CharRange( low, high ) );
	}

	public bool IsValid( string str ) {
		// A null or empty string is rejected, even by a set that has no ranges and so accepts
		// every single character.
		if( string.IsNullOrEmpty(str) ) return false;
		for( int i = 0; i < str.Length; ++i ) {
			if( !IsValid( str[i] ) )  return false;
		}
		return true;
	}

	/// <summary>
	/// Returns a copy of the same length in which each rejected character is replaced by '?'; null
	/// or empty input gives an empty string.
	/// </summary>
	public string Filter( string str ) {
		string checkStr = string.Empty;
		if( !string.IsNullOrEmpty(str) ) {
			StringBuilder sb = new StringBuilder( str );
			for( int i = 0; i < sb.Length; ++i ) {
				if( !IsValid( sb[i] ) ) {
					sb[i] = '?'; // 잘못된 문자 출력방지.
				}
			}
			checkStr = sb.ToString();
		}
		return checkStr;
	}
}

public class LocaleCharSet {

	protected eGameLocale _locale = eGameLocale.Taiwanese;
	protected CheckCharSet _nameCheck = new CheckCharSet();
	protected CheckCharSet _chatCheck = new CheckCharSet();

	public LocaleCharSet( eGameLocale loc ) {
		this._locale = loc;
	}

	public eGameLocale Locale { get { return _locale; } }
	public CheckCharSet NameCharSet { get { return _nameCheck; } }
	public CheckCharSet ChatCharSet { get { return _chatCheck; } }
}

public class EnglishCharSet : LocaleCharSet {
	public EnglishCharSet() : base( eGameLocale.English ) {
		
		// Names accept only ASCII digits and letters, while chat accepts the whole printable ASCII
		// span from space to tilde.
		_nameCheck.AddCharRange( '0', '9' );
		_nameCheck.AddCharRange( 'a', 'z' );
		_nameCheck.AddCharRange( 'A', 'Z' );

		_chatCheck.AddCharRange( ' ', '~' );
	}
}
