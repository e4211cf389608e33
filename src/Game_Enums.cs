/// <summary>
/// Game-wide enums and constants: aspect ratios, color types, material brightness mode, mode
/// letters, mode IDs and types, move direction, axis selector, and audio clip indexes.
/// </summary>
public enum Aspect
{
	_9_16,
	_10_16,
	_3_4,
	_2_3
}

public enum Color_Type
{
	pink,
	green,
	blue,
	yellow,
	grey,
	bomb,
	blue_touch,
	none
}

public enum Mat_Mode
{
	brighter,
	darker
}

public enum Mode
{
	B,
	H,
	M,
	V
}

public enum Mode_ID
{
	classic,
	shoot,
	madness,
	barrier,
	catcher,
	teleport,
	infinite
}

public enum Mode_Type
{
	classic,
	shoot,
	madness,
	barrier,
	catcher,
	teleport,
	scenario
}

/// <summary>
/// The explicit values 1 and -1 make an int cast yield a sign.
/// </summary>
public enum Move_Dir
{
	up = 1,
	down = -1
}

public enum Pos
{
	_x,
	_y,
	_z
}

/// <summary>
/// Clip indexes of Audio_Manager's sounds.
/// </summary>
public static class Audio_types
{
	public const int click = 0;
}

public static class Audio_ID
{
	public const int WHOOSH_01 = 1;
}
