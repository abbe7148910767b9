/// <summary>
/// Five names; WeaponGFX uses each name's index as its material slot.
/// </summary>
public enum Manufacturers { Drauger, Rengric, Maqwuian, Orbus, Galagic }
