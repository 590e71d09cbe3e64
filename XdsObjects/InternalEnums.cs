/// <summary>
/// Internal enums for on/off, two- and three-way choices, and levels 0–7 with None as -1.
/// </summary>
internal enum InternalSwitch {
	Off = 0,
	On = 1
}

internal enum InternalTriState {
	First = 0,
	Second = 1,
	Third = 2
}

internal enum InternalChoice {
	First = 0,
	Second = 1
}

internal enum InternalLevel {
	None = -1,
	Level0 = 0,
	Level1 = 1,
	Level2 = 2,
	Level3 = 3,
	Level4 = 4,
	Level5 = 5,
	Level6 = 6,
	Level7 = 7
}
