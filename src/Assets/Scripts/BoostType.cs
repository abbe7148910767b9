// Credit, Exp and Jetpack index BoostManager's counts; Game gives Credit and Exp.
public enum BoostType { Credit = 0, Exp = 1, Jetpack = 2, Game = 3 }
