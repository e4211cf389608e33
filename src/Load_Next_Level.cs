/*
 * On start, loads the scene whose build index follows the current one.
 */
using UnityEngine;

public class Load_Next_Level : MonoBehaviour
{
	private void Start()
	{
		Application.LoadLevel( Application.loadedLevel + 1 );
	}
}
