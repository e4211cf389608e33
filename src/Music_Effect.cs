/*
 * Every 0.02 seconds, adds up the absolute values of detail samples of the listener's output on
 * channel 0 into the static packagedData.
 */
using System;
using UnityEngine;

public class Music_Effect : MonoBehaviour
{
    public static float packagedData;
    public int detail = 512;
    public float amplitude = 0.001f;
    public static float coeff;

    void Start()
    {
        coeff = 1;
        
        InvokeRepeating("Calc", 0.02f, 0.02f);
    }

    void Calc()
    {
        // A fresh buffer of detail samples each call; with 512, packagedData is the sum of 512
        // magnitudes.
        float[] data = new float[detail];
        AudioListener.GetOutputData(data, 0);
        packagedData = 0;
        
        for (int i = 0; i < data.Length; i++)
            packagedData += Math.Abs(data[i]);
    }
}
