/// <summary>
/// Enums naming properties of animation states, emitters, GameObjects and Lights. Two delegate
/// types carry a current, previous, difference and adjusted difference value.
/// </summary>
public enum AnimationStateProperty
{
	Speed,
	NormalizedTime,
	Weight
}

public enum EmitterProperty
{
	AngularVelocity,
	RandomAngularVelocity,
	EmitterVelocityScale,
	MinSize,
	MaxSize,
	MinEnergy,
	MaxEnergy,
	MinEmission,
	MaxEmission
}

public enum GameObjectProperty
{
	XPosition,
	YPosition,
	ZPosition,
	XRotation,
	YRotation,
	ZRotation,
	XVelocity,
	YVelocity,
	ZVelocity,
	XAngularVelocity,
	YAngularVelocity,
	ZAngularVelocity,
	UniformScale,
	XScale,
	YScale,
	ZScale
}

public enum LightProperty
{
	ColorRed,
	ColorGreen,
	ColorBlue,
	ColorRGB,
	ColorAlpha,
	Intensity,
	Range,
	SpotAngle,
	ShadowBias,
	ShadowSoftness,
	ShadowSoftnessFade,
	ShadowStrength
}

/// <summary>
/// This delegate has the same signature as ValueUpdatedDelegate but is a distinct type. One cannot
/// be assigned to the other without wrapping.
/// </summary>
public delegate void TriggeredDelegate(float current, float previous, float difference, float adjustedDifference);

public delegate void ValueUpdatedDelegate(float current, float previous, float difference, float adjustedDifference);
