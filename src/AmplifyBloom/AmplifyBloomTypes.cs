/*
 * Enums and one interface for the AmplifyBloom effect: aperture shapes, debug screen views, glare
 * and star presets, log levels, threshold resolution, precision and upscale quality. Members carry
 * implicit values from 0 in declared order.
 */
namespace AmplifyBloom
{
	public enum ApertureShape
	{
		Square,
		Hexagon,
		Octagon
	}

	public enum DebugToScreenEnum
	{
		None,
		Bloom,
		MainThreshold,
		FeaturesThreshold,
		TemporalFilter,
		BokehFilter,
		LensFlare,
		LensGlare,
		LensDirt,
		LensStarburst
	}

	public enum GlareLibType
	{
		CheapLens,
		CrossScreen,
		CrossScreenSpectral,
		SnowCross,
		SnowCrossSpectral,
		SunnyCross,
		SunnyCrossSpectral,
		VerticalSlits,
		HorizontalSlits,
		Custom
	}

	/// <summary>
	/// Has default (internal) access, so only code in the same assembly can see it; implementers
	/// expose just Destroy.
	/// </summary>
	interface IAmplifyItem
	{
		void Destroy();
	}

	public enum LogType
	{
		Normal,
		Warning,
		Error
	}

	public enum MainThresholdSizeEnum
	{
		Full,
		Half,
		Quarter
	}

	public enum PrecisionModes
	{
		Low,
		High
	}

	public enum StarLibType
	{
		Cross,
		Cross_Filter,
		Snow_Cross,
		Vertical,
		Sunny_Cross
	}

	public enum UpscaleQualityEnum
	{
		Realistic,
		Natural
	}
}
