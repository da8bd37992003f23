/// <summary>
/// Holds the name, civilization type, level and hero deck of a battle opponent. Clear resets these
/// to an empty name, None, level 1 and an emptied deck. Clone copies the scalar fields and uses
/// HeroDeck.Copy to copy the deck into the new instance's own deck object.
/// </summary>
public class AttackTargetInfo {

	string _name;
	deprecated.eCivilizationType _civType;
	int _level = 1;
	HeroDeck _deck = new HeroDeck();

	public AttackTargetInfo() {
		Clear();
	}

	public void Clear() {
		_name = string.Empty;
		_civType = deprecated.eCivilizationType.None;
		_level = 1;
		_deck.ClearDeck();
	}

	public string Name {
		get { return _name; }
		set { _name = value; }
	}

	public int Level {
		get { return _level; }
		set { _level = value; }
	}

	public deprecated.eCivilizationType CivilizationType {
		get { return _civType; }
		set { _civType = value; }
	}

	public HeroDeck GetDeck() { return _deck; }

	public HeroDeckData GetSlot( int index ) { return _deck[ index ]; }

	public AttackTargetInfo Clone() {
		AttackTargetInfo info = new AttackTargetInfo();
		info.Name = Name;
		info.CivilizationType = CivilizationType;
		info.Level = Level;
		HeroDeck.Copy( _deck, info.GetDeck() );
		return info;
	}
}
