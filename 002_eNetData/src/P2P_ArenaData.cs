/*
 * Field-only data classes that describe one side's arena lineup for peer-to-peer battles. Arena
 * data holds the heroes, a random map index, a territory count and guild buffs. Each hero carries
 * its stats, grid position, skills and items, and each item carries its sockets and options. List
 * fields are null until assigned.
 */
using eNetData.Common;
using System.Collections.Generic;

public class P2P_ArenaData
{
    public List<P2P_HeroData> _heros;

    public int _randomMapIndex;

    public int _territoryCount; // 점령 영역의 수.

    // NOTE: 길드 버프 정보.
    public List<GuildBuff> _guildBuff;
}

public class P2P_HeroData
{
    public int heroId;

    public long _key;

    public long _exp;

    public int _level;

    public int _grade;

    public int _enchantLevel;

    public int _gradeUpAddRate;

    public List<P2P_SkillData> _skills;

    public List<P2P_ItemData> _items;

    public int _posx;

    public int _posy;
}

public class P2P_SkillData
{
    public int _id;

    public int _level;
}

public class P2P_ItemSocketData
{
    public int _socketItemId;

    public int _enchantLevel;
}

public class P2P_ItemOptionData
{
    public eItemOption _optionType;

    public int _optionValue;

    public int _enchantValue;
}

public class P2P_ItemData
{
    public long _id_server;

    public int _id;

    public int _grade;

    public int _enchantLevel;

    public List<P2P_ItemSocketData> _sockets;

    public List<P2P_ItemOptionData> _options;
}
