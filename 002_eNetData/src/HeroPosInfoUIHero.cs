/*
 * Pairs a hero base entry with an id and a quality that sets its tint. Broken gives a dark red
 * tint and any other value gives white.
 */
using UnityEngine;

[System.Serializable]
public class HeroPosInfoUIHero
{
    public enum Quality
    {
        Broken
        ,_LastDoNotUse
    }
    
    public int			preSlot = 0;
    
    private HeroPosInfoUIHeroBase _baseHero = null;
    /// <summary>
    /// Only the id is serialized; the base reference is set only by the two-argument constructor,
    /// so otherwise name and baseHero read null.
    /// </summary>
    [SerializeField]
    private int _baseHeroID = 0;
    
    public Quality		quality = Quality.Broken;
    
    public HeroPosInfoUIHero(int id)
    {
        _baseHeroID = id;
    }
    
    public HeroPosInfoUIHero(int id, HeroPosInfoUIHeroBase bi)
    {
        _baseHeroID = id;		 
        _baseHero = bi;
    }
    
    public int baseHeroID
    {
        get{ return _baseHeroID; }
    }
    
    public HeroPosInfoUIHeroBase baseHero
    {
        get
        {
            if (_baseHero == null)
            {
                _baseHero = null;
            }
            return _baseHero;
        }
    }
    
    public string name { get { return baseHero == null ? null : baseHero.name; } }
    public Color color
    {
        get
        {
            Color res = Color.white;
            
            switch (quality)
            {
            case Quality.Broken: res = new Color(0.4f, 0.2f, 0.2f); break;
            }
            return res;
        }
    }
}
