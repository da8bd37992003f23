/*
 * Wraps one XmlDocument that can be filled from an XML string or from text fetched from a URL,
 * then queried with an XPath expression.
 */
using System;
using System.Xml;
using UnityEngine;

namespace ns
{
	public class XmlLoader : MonoBehaviour
	{
		/// <summary>
		/// A null resolver keeps the document from fetching the external resources it references.
		/// </summary>
		XmlDocument m_doc = new XmlDocument() { XmlResolver = null };

		void Start()
		{
		}

		void Update()
		{
		}

		bool Load(string filename)
		{
			bool bResult = false;
			
			try
			{
				// The argument itself is parsed as XML text. Any parse error makes the method
				// return false.
				m_doc.LoadXml(filename);
				bResult = true;
			}
			catch(Exception)
			{
			}

			return bResult;
		}

		bool LoadUrl(string url)
		{
			bool bResult = false;
			if(url == string.Empty)
			{
				return bResult;
			}

			WWW www = new WWW(url);
			if(www.error == null)
			{
				try
				{
					m_doc.LoadXml(www.text.Trim());
					bResult = true;
				}
				catch(Exception)
				{
					NSDebug.DebugLog("ERROR: Can't load '" + www.text + "'.");
				}
			}
			else
			{
				NSDebug.DebugLog("ERROR: " + www.error);
			}

			return bResult;
		}


		XmlNodeList GetNodes(string key)
		{
			if( m_doc != null )
			{
				return m_doc.SelectNodes( key );
			}
			return null;
		}
	}
}
