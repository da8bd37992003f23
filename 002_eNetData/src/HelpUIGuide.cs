/*
 * Tags a child object with the guide type that HelpUI maps it under.
 */
using UnityEngine;

public class HelpUIGuide : MonoBehaviour
{
    public eHelpGuideType _HelpGuideType;

    public eHelpGuideType helpGuideType
    {
        get { return _HelpGuideType; }
    }   
}
