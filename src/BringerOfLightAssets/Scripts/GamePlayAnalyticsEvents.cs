/*
 * Builds analytics events as JSON-like text. The GPABase constructor captures stage name,
 * difficulty, player level, weapon and armor from global state; a subclass constructor then sets
 * EventName and its own values and calls CreateData(true), which writes base fields and then
 * subclass fields into Data through AddData, the last one closing the object. GPADeath rebuilds
 * Data whenever ClearedStage is assigned, and GPADeathData writes a single Position field.
 */
using UnityEngine;
using System.Text;


public class GPABase
{
	protected bool mIsPremade;
	protected bool mIsBoss;

	public GPABase()
	{
		EventName = "BaseEvent";
		mIsPremade = StateManager.IsPreBossStage;
		mIsBoss = StateManager.IsBoss;
		// Boss and pre-boss stages report BossName, others LevelName; quotes and braces are
		// removed because AddData writes the value between quotes inside braces.
		StageName = (mIsBoss || mIsPremade ? GlobalAccess.BossName : GlobalAccess.LevelName).Replace("\"", string.Empty).Replace("}", string.Empty).Replace("{", string.Empty);
		Difficulty = (int)GlobalAccess.LevelDifficulty;
		PlayerLevel = Progression.Level;
		
		Weapon = EquipPlayer.GetWeapon().mShopName.Replace("\"", string.Empty);
		Armor = EquipPlayer.GetArmor().mShopName.Replace("\"", string.Empty);
	}
	
	public string EventName { get; protected set; }
	public string StageName { get; private set; }
	public int Difficulty { get; private set; }
	public int PlayerLevel { get; private set; }
	public string Weapon { get; private set; }
	public string Armor { get;  private set; }

	public StringBuilder Data { get; private set; }

	protected virtual void CreateData(bool isLast)
	{
		AddData("StageName", StageName);
		AddData("Difficulty", Difficulty.ToString());
		AddData("PlayerLevel", PlayerLevel.ToString());
		AddData("Weapon", Weapon);
		AddData("Armor", Armor);
	}
	
	protected void AddData(string name, string value)
	{
		// Data stays null until the first AddData call, which opens the object with a brace.
		if (Data == null)
			Data = new StringBuilder("{\n");
		
		Data.Append("\"").Append(name).Append("\":\"");
		// Null or empty values become an empty string; others lose every newline and space, so
		// Iron Sword is written as IronSword.
		Data.Append(value == null || value == string.Empty ? string.Empty : value.Replace("\n", string.Empty).Replace(" ", string.Empty).Trim());
		Data.Append("\",\n");
	}
	
	protected void AddData(string name, string value, bool isLast)
	{
		if (Data == null)
			Data = new StringBuilder("{\n");
		
		Data.Append("\"").Append(name).Append("\":\"");
		Data.Append(value == null || value == string.Empty ? string.Empty : value.Replace("\n", string.Empty).Replace(" ", string.Empty).Trim());
		// With isLast true the entry ends with a newline and closing brace instead of a comma, so
		// only one field per event should pass true.
		Data.Append(isLast ? "\"\n}" : "\",\n"); 
	}
}

#region Stage Events

public class GPAStageComplete : GPABase
{
	public GPAStageComplete(float clearTime, int deaths, float collectedRatio, int collectedTotal, int earnedTotal)
	{
		// The base constructor has already set mIsBoss, mIsPremade and StageName, so a boss stage
		// named Cave gives Stage.Premade.Cave.StageComplete, and any other stage gives
		// Stage.Generated.StageComplete.
		EventName = (mIsBoss || mIsPremade ? "Stage.Premade."+StageName+"." : "Stage.Generated.") + "StageComplete";
		ClearTime = clearTime;
		Deaths = deaths;
		CollectedRatio = collectedRatio;
		CollectedTotal = collectedTotal;
		EarnedTotal = earnedTotal;
		
		// CreateData runs after the properties are assigned; calling it earlier would write zeros.
		CreateData(true);
	}
	
	public float ClearTime { get; private set; }
	public int Deaths { get; private set; }
	public float CollectedRatio { get; private set; }
	public int CollectedTotal { get; private set; }
	public int EarnedTotal { get; private set; }

	protected override void CreateData(bool isLast)
	{
		// Base fields always end with a comma; only EarnedTotal receives isLast.
		base.CreateData(false);
		
		AddData("ClearTime", ClearTime.ToString());
		AddData("Deaths", Deaths.ToString());
		AddData("CollectedRatio", CollectedRatio.ToString());
		AddData("CollectedTotal", CollectedTotal.ToString());
		AddData("EarnedTotal", EarnedTotal.ToString(), isLast);
	}
}

public class GPAStageQuit : GPABase
{
	public GPAStageQuit(float quitTime, int deaths)
	{
		EventName = (mIsBoss || mIsPremade ? "Stage.Premade."+StageName+"." : "Stage.Generated.") + "StageQuit";
		QuitTime = quitTime;
		Deaths = deaths;
		
		CreateData(true);
	}
	
	public float QuitTime { get; private set; }
	public int Deaths { get; private set; }
	
	protected override void CreateData(bool isLast)
	{
		base.CreateData(false);
		
		AddData("QuitTime", QuitTime.ToString());
		AddData("Deaths", Deaths.ToString(), isLast);
	}
}

public class GPADamageEvent																										// Not recorded
{
	public GPADamageEvent(string source, float damage)
	{
		Source = source;
		Damage = damage;
	}
	
	public string Source { get; private set; }
	public float Damage { get; private set; }
}

#endregion

#region Death Events

public class GPADeath : GPABase
{
	public GPADeath(string pieceName, string killingBlow, Vector2 position)
	{
		EventName = (mIsBoss || mIsPremade ? "Stage.Premade."+StageName+"." : "Stage.Generated.") + "Death.Generic";
		PieceName = pieceName;
		KillingBlow = killingBlow;
		// Coordinates are rounded to whole numbers, so (3.6, -1.2) becomes 4|-1.
		Position = Mathf.RoundToInt(position.x).ToString()+"|"+Mathf.RoundToInt(position.y).ToString();
		
		CreateData(true);
	}
	
	public string PieceName { get; private set; }
	private bool mClearedStage;
	public bool ClearedStage
	{
		get { return mClearedStage; }
		// Data is cleared and reopened first because AddData only appends; the constructor has
		// already filled it, so Data is not null here.
		set { mClearedStage = value; Data.Length = 0; Data.Append("{\n"); CreateData(true); }	// the data is built again with it
	}
	public string KillingBlow { get; private set; }
	public string Position { get; private set; }

	protected override void CreateData(bool isLast)
	{
		base.CreateData(false);
		
		AddData("PieceName", PieceName);
		AddData("ClearedStage", ClearedStage.ToString());
		AddData("KillingBlow", KillingBlow);
		// Joins piece name and position, for example Rock|4|-1.
		AddData("HeatMapData", PieceName + "|" + Position, isLast);
	}
}

public class HeatMapPoint																															// Not recorded
{
	public HeatMapPoint(string pieceName, Vector2 position)
	{
		// For example Rock(Clone) becomes Rock_Death.
		PieceName = pieceName.Replace("(Clone)", string.Empty) + "_Death";
		Position = position;
	}
	
	public string PieceName { get; private set; }
	public Vector2 Position { get; private set; }
}

public class GPADeathData : GPABase
{
	public GPADeathData(string pieceName, Vector2 position)
	{
		EventName = "Stage.Generated.Death.Piece."+pieceName;
		// CreateData is not called here, so Data holds only this field; position (3.6, -1.2) gives
		// Position 4_-1 followed by the closing brace.
		AddData("Position", Mathf.RoundToInt(position.x).ToString() + "_" + Mathf.RoundToInt(position.y).ToString(), true);
	}
}

#endregion
