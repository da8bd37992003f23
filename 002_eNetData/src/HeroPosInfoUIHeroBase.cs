/*
 * Hero display data for the position screen, plus a static routine that repairs a deck's hero
 * positions on five fixed grid cells. The routine first marks the cells that heroes already
 * occupy. It then moves heroes with a negative X or a Y above 4 into the first free cell. Finally
 * it moves a hero that shares a cell with another into a free cell.
 */
using UnityEngine;

[System.Serializable]
public class HeroPosInfoUIHeroBase
{
    public enum Slot
    {
        None
        ,One
        ,Two
        ,Three
        ,Four
        ,Five
        ,_LastDoNotUse
    }
    
    public struct Position
    {
        public int x;
        public int y;
        public bool isEmpty;
        
        public static Position New()
        {
            // default gives x 0, y 0 and isEmpty false.
            return default(Position);
        }			
        
        public void SetPosition(int x_, int y_)
        {
            x = x_;
            y = y_;
        }
    }
    
    public int id16;
    public string name;
    public string description;
    public Slot slot = Slot.None;
    public Color color = Color.white;
    public string iconName = string.Empty;
    public UIAtlas iconAtlas;
    public HeroPosInfoUIIcon icon;
    public Position position = Position.New();
    /// <summary>
    /// Passed with id16 and position to InventoryDeck.SetSlot when the position popup saves.
    /// </summary>
    public int data_slot;
    
    public static void DuplicationCheck_HeroPos(InventoryDeck deck_)
    {
        if (deck_ == null)
        {
            NSDebug.DebugLog("InventoryDeck deck_ == null");
            return;
        }
        
        Position[] poss = new Position[5];
        poss[0].SetPosition(2, 0);
        poss[1].SetPosition(1, 1);
        poss[2].SetPosition(4, 1);
        poss[3].SetPosition(0, 2);
        poss[4].SetPosition(4, 2);
        for (int i = 0; i < poss.Length; i++)
            poss[i].isEmpty = true;
        
        // mark occupied positions
        for (int i = 0; i < deck_.Count; i++)
        {
            InventoryDeckData data = deck_.GetSlot(i);
            if (data == null)
            {
                // A null slot stops the whole routine, so later slots are neither marked nor
                // repaired.
                return;
            }
            
            // HeroID 0 is an empty slot; it neither takes a cell nor gets moved.
            if (data.HeroID == 0)
                continue;
            
            for (int j = 0; j < poss.Length; j++)
            {
                // Only the first hero found on a cell claims it; a second hero on the same cell
                // marks nothing.
                if (poss[j].isEmpty && data.PosX == poss[j].x && data.PosY == poss[j].y)
                {
                    poss[j].isEmpty = false;
                    break;
                }
            }
        }
        
        for (int i = 0; i < deck_.Count; i++)
        {
            InventoryDeckData data = deck_.GetSlot(i);
            if (data == null)
            {
                return;
            }
            
            if (data.HeroID == 0)
                continue;
            
            // An out-of-range hero takes the first free cell in list order, or keeps its position
            // if no cell is free.
            if (data.PosX < 0 || data.PosY > 4)
            {
                for (int j = 0; j < poss.Length; j++)
                {
                    if (poss[j].isEmpty)
                    {
                        NSDebug.DebugLog(i + " 덱에 설정된 영웅의 위치 값이 초과하여 교정함");
                        
                        data.PosX = poss[j].x;
                        data.PosY = poss[j].y;
                        
                        poss[j].isEmpty = false;
                        break;
                    }
                }
            }
        }
        
        for (int i = 0; i < deck_.Count; i++)
        {
            InventoryDeckData data = deck_.GetSlot(i);
            
            if (data.HeroID == 0)
                continue;
            
            // Counts the other heroes on the same cell by checking slots 0 to 4.
            int dupCount = 0;
            
            for (int j = 0; j < 5; j++)
            {
                if (i == j)
                    continue;
                
                InventoryDeckData in_data = deck_.GetSlot(j);
                
                if (in_data.HeroID == 0)
                    continue;
                
                if (data.PosX == in_data.PosX && data.PosY == in_data.PosY)
                {
                    dupCount++;
                }
            }
            
            // The hero takes the dupCount-th free cell. For example, if A in slot 0 and B in slot
            // 1 share a cell, A moves to the first free cell; when B is checked, A is no longer on
            // its cell, so B stays.
            if (dupCount > 0)
            {
                for (int j = 0; j < poss.Length; j++)
                {
                    if (poss[j].isEmpty)
                    {
                        dupCount--;
                        if (dupCount <= 0)
                        {
                            NSDebug.DebugLog(i + " 덱에 설정된 영웅의 위치 값이 중복되어 교정함");
                            
                            poss[j].isEmpty = false;
                            
                            data.PosX = poss[j].x;
                            data.PosY = poss[j].y;
                            break;
                        }
                    }
                }
            }
        }
    }
}
