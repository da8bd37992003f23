/*
 * Shows one help guide at a time inside a help popup. On Awake it collects every HelpUIGuide under
 * the popup, inactive ones included, into a map keyed by guide type. If a type appears twice, it
 * logs an error and keeps the first guide found. setActiveGuide hides all mapped guides and then
 * activates only the requested one. An unknown type logs an error and leaves every guide hidden.
 */
using UnityEngine;
using System.Collections.Generic;


public class HelpUI : wUIPopup
{
    Dictionary<eHelpGuideType, GameObject> _guides = new Dictionary<eHelpGuideType, GameObject>();

    public HelpUI() : base(eUI.Help)
    {
    }

    void Awake()
    {
        makeGuides();
    }

    void makeGuides() 
    {
        _guides.Clear();

        HelpUIGuide[] helpUis = gameObject.GetComponentsInChildren<HelpUIGuide>(true);

        foreach(HelpUIGuide helpUi in helpUis) 
        {
            if (_guides.ContainsKey(helpUi.helpGuideType))
            {
                NSDebug.DebugLogError(string.Format("Help ui type is duplicated, type {0}", helpUi.helpGuideType));
            }
            else
            {
                _guides.Add(helpUi.helpGuideType, helpUi.gameObject);
            }            
        }
    }

    public void setActiveGuide(eHelpGuideType helpGuideType) 
    {

        foreach (KeyValuePair<eHelpGuideType, GameObject> pair in _guides)
        {
            pair.Value.SetActive(false);
        }

        GameObject guide;
        if (!_guides.TryGetValue(helpGuideType, out guide))
        {
            NSDebug.DebugLogError(string.Format("Help ui type not exist, type {0}", helpGuideType));
            return;
        }

        guide.SetActive(true);
    }
}
