/*
 * Applies the serialized Android anti-aliasing sample count to Unity's QualitySettings when the
 * component starts.
 */
using UnityEngine;

public class _Local_Settings : MonoBehaviour {

	[SerializeField] private int anti_alias_iOS_Iphone5_lower;

	[Header("iOS")]

	[SerializeField] private int anti_alias_iOS_Default = 2;

	[Header("Android")]
	[SerializeField] private int anti_alias_Android = 2;

	private void Start()
	{

		QualitySettings.antiAliasing = anti_alias_Android;


	}

}
