/*
 * Parameter objects that carry a unit's data into script code. The base class holds an empty key
 * list and ignores its engine argument. ScriptParam wraps the unit in a jsUnit built with the
 * engine and copies the hero slot's level and grade, with enchant fixed at 1. A null unit leaves
 * the numbers at zero and the references null.
 */
using System.Collections.Generic;

public class ScriptParamBase {
    protected List<string> _keys = null;

    public ScriptParamBase(object engine) {
        _keys = new List<string>();
    }
}

public class ScriptParam : ScriptParamBase {
    public bool _isRealtimePvp = false;
	protected Unit _unit;
	protected jsUnit _jsUnit;
	public int returnValue = 0;
	private int _level = 0;
	private int _grade = 0;
	private int _enchant = 0;

	public ScriptParam(object engine, Unit unit) : base(engine) {
		_unit = unit;
		if (_unit != null) {
			_jsUnit = new jsUnit(engine, _unit);
			_level = _unit._heroSlot.Level;
			_grade = _unit._heroSlot.Grade;
			_enchant = 1;
		}
	}

	public Unit unit {
		get {
			return _unit;
		}
	}

	public jsUnit jsUnit {
		get {
			return _jsUnit;
		}
	}

	public int level {
		get {
			return _level;
		}
	}

	public int grade {
		get {
			return _grade;
		}
	}

	public int enchant {
		get {
			return _enchant;
		}
	}

	public virtual string ExtractLog() {
		string log = string.Empty;
		return log;
	}
}
