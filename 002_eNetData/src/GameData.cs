/*
 * Base for loaded data tables, holding one Unity object field.
 */
using UnityEngine;

public class GameData : CustomAsset
{
    public Object _csvFile;
}
