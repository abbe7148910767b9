// Saved as an int with generated armor (GeneratedArmorManager).
public enum ArmorBalance { Balanced, Jump, HP, Speed }
