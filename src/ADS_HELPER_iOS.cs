/*
 * Component whose OnEnable hook performs no work when the component is enabled.
 */
using UnityEngine;

public class ADS_HELPER_iOS : MonoBehaviour {

	void OnEnable () {
	
	}

}
