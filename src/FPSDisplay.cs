/*
 * Shows a smoothed frames-per-second reading in _text every frame and, one second after start, the
 * anti-aliasing level in _text_2.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	public Text _text;
	public Text _text_2;
	public Text _text_3;
	
	private void Start()
	{
		Invoke( "Do", 1 );
		_text.text = string.Empty;
	}

	void Update()
	{
		// Exponential average: each frame moves the stored frame time 10% of the way toward the
		// newest one.
		deltaTime += ( Time.deltaTime - deltaTime ) * 0.1f;
		float fps = 1.0f / deltaTime;
		_text.text = fps.ToString();
	}
	
	private void Do()
	{
		if ( _text_2 != null )
		{
			_text_2.text = "antialias-" + QualitySettings.antiAliasing;
		}
	}
}
