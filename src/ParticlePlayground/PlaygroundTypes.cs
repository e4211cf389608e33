/*
 * Option enums and two callback delegates for ParticlePlayground. They only name choices and hold
 * no logic. Members take implicit values from 0 in declared order, so similar enums can give the
 * same name different numbers. The groups cover sources and birth, sorting, manipulators and math,
 * turbulence, events, trails, threading, collision and coloring.
 */
namespace ParticlePlayground
{
	public enum BRUSHDETAILC
	{
		Perfect,
		High,
		Medium,
		Low
	}

	public enum COLLISIONTYPEC
	{
		Physics3D,
		Physics2D
	}

	public enum COLORMETHOD
	{
		Lifetime,
		ParticleArray
	}

	public enum COLORSOURCEC
	{
		Source,
		LifetimeColor,
		LifetimeColors
	}

	public enum EVENTBROADCASTC
	{
		Target,
		EventListeners,
		Both
	}

	public enum EVENTINHERITANCEC
	{
		User,
		Particle,
		Source
	}

	public enum EVENTTYPEC
	{
		Birth,
		Death,
		Collision,
		Time
	}

	public enum FrameType
	{
		Start,
		Middle,
		End
	}

	/// <summary>
	/// Same members as TRANSITIONTYPEC plus Inherit first, so Linear is 1 here but 0 there.
	/// </summary>
	public enum INDIVIDUALTRANSITIONTYPEC
	{
		Inherit,
		Linear,
		EaseIn,
		EaseOut
	}

	public enum LERPTYPEC
	{
		PositionColor,
		Position,
		Color
	}

	public enum MANIPULATORPROPERTYTRANSITIONC
	{
		None,
		Lerp,
		Linear
	}

	/// <summary>
	/// Eighteen property kinds, from None (0) to Math (17).
	/// </summary>
	public enum MANIPULATORPROPERTYTYPEC
	{
		None,
		Color,
		Velocity,
		AdditiveVelocity,
		Size,
		Target,
		Death,
		Attractor,
		Gravitational,
		Repellent,
		LifetimeColor,
		Vortex,
		MeshTarget,
		SkinnedMeshTarget,
		Turbulence,
		StateTarget,
		SplineTarget,
		Math
	}

	public enum MANIPULATORSHAPEC
	{
		Sphere,
		Box,
		Infinite
	}

	/// <summary>
	/// MANIPULATORTYPEC covers the broad manipulator kind, while MANIPULATORPROPERTYTYPEC holds the
	/// property sub-kinds.
	/// </summary>
	public enum MANIPULATORTYPEC
	{
		None,
		Attractor,
		AttractorGravitational,
		Repellent,
		Property,
		Combined,
		Vortex
	}

	public enum MASKSORTINGC
	{
		Linear,
		Reversed,
		Scrambled
	}

	public enum MATHMANIPULATORCLAMP
	{
		None,
		ClampInValue,
		ClampOutValue
	}

	public enum MATHMANIPULATORPROPERTY
	{
		Size,
		Rotation,
		Velocity,
		Position
	}

	public enum MATHMANIPULATORTYPE
	{
		Sin,
		Cos,
		Lerp,
		Add,
		Subtract
	}

	public enum MINMAXVECTOR3METHOD
	{
		Rectangular,
		RectangularLinear,
		Spherical,
		SphericalLinear
	}

	public enum NEARESTNEIGHBORORIGINMETHOD
	{
		SourcePoint,
		Vector3,
		Transform
	}

	public enum ONDONE
	{
		Inactivate,
		Destroy
	}

	public enum OVERFLOWMODEC
	{
		SourceTransform,
		World,
		SourcePoint
	}

	/// <summary>
	/// Callback signature that receives one PlaygroundFollower.
	/// </summary>
	public delegate void OnPlaygroundFollower(PlaygroundFollower follower);

	/// <summary>
	/// Callback signature that receives one PlaygroundEventParticle.
	/// </summary>
	public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);

	public enum PIXELMODEC
	{
		Bilinear,
		Pixel32
	}

	/// <summary>
	/// Nine anchors forming a 3x3 grid: rows Top, Middle and Bottom, each with Left, Center and
	/// Right, numbered 0 to 8 row by row.
	/// </summary>
	public enum PLAYGROUNDORIGINC
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	/// <summary>
	/// Linear is 3 here, while in TARGETSORTINGC it is 1 and in MASKSORTINGC it is 0. Compare by
	/// name, not by int.
	/// </summary>
	public enum SORTINGC
	{
		Scrambled,
		ScrambledLinear,
		Burst,
		Linear,
		Reversed,
		NearestNeighbor,
		NearestNeighborReversed,
		Custom
	}

	public enum SOURCEBIRTHMETHOD
	{
		BirthPositions,
		ParticlePositions
	}

	public enum SOURCEC
	{
		State,
		Transform,
		WorldObject,
		SkinnedWorldObject,
		Script,
		Paint,
		Projection,
		Spline
	}

	public enum SPLINETARGETMETHOD
	{
		SplineTime,
		ParticleTime
	}

	public enum ScaleMethod
	{
		Local,
		Lossy
	}

	public enum TARGETSORTINGC
	{
		Scrambled,
		Linear,
		Reversed
	}

	public enum TRANSITIONTYPEC
	{
		Linear,
		EaseIn,
		EaseOut
	}

	public enum TURBULENCETYPE
	{
		None,
		Simplex,
		Perlin
	}

	/// <summary>
	/// ThreadMethodComponent drops NoThreads and Automatic but adds InsideParticleCalculation.
	/// ThreadMethodLocal adds Inherit ahead of the per-system choices.
	/// </summary>
	public enum ThreadMethod
	{
		NoThreads,
		OnePerSystem,
		OneForAll,
		Automatic
	}

	public enum ThreadMethodComponent
	{
		InsideParticleCalculation,
		OnePerSystem,
		OneForAll
	}

	public enum ThreadMethodLocal
	{
		Inherit,
		NoThreads,
		OnePerSystem,
		OneForAll
	}

	public enum ThreadPoolMethod
	{
		ThreadPool,
		PlaygroundPool
	}

	public enum TrackingMethod
	{
		ManipulatorId,
		ParticleId
	}

	public enum TrailColorMode
	{
		Lifetime,
		PointArray
	}

	public enum TrailRenderMode
	{
		Billboard,
		Horizontal,
		Vertical,
		CustomRenderScale
	}

	public enum TrailUvMode
	{
		Lifetime,
		PointArray
	}

	public enum VALUEMETHOD
	{
		Constant,
		RandomBetweenTwoValues
	}

	public enum VELOCITYBENDINGTYPEC
	{
		SourcePosition,
		ParticleDeltaPosition
	}
}
