using UnityEngine;

/// <summary> Set of utils and extension methods related to AnimationCurves </summary>
public static class ExtensionsToAnimationCurve
{
    #region Public static methods

    /// <summary>	Get the average from all the samples of an AnimationCurve. The more samples, the more
    /// precision. Default sample count is 5. </summary>
    ///
    /// <param name="curve">	  	The curve. </param>
    /// <param name="nbSamples">	Number of samples. </param>
    ///
    /// <returns>	The average from samples and curve keys. </returns>
    public static float GetAverage(this AnimationCurve curve, int nbSamples = 5)
    {
        // Samples at 0, 1/n … (n−1)/n, never at 1, and averages that with the mean key value. A
        // linear 0→1 curve with n 5 gives samples averaging 0.4, keys averaging 0.5, result 0.45.
        float average = 0;
        float valAvSamples = 0;
        float percent = 1f / nbSamples;
        
        for (int i = 0; i < nbSamples; i++)
        {
            valAvSamples += curve.Evaluate(percent * i);
        }

        for (int i = 0; i < curve.keys.Length; i++)
        {
            average += curve.keys[i].value;
        }

        valAvSamples /= nbSamples;
        average /= curve.keys.Length;

        float result = (valAvSamples + average) / 2;

        // A curve without keys, or nbSamples 0, gives NaN, which is turned into 0.
        if (float.IsNaN(result))
        {
            result = 0;
            Debug.LogError("CurvedSpeed shouldn't be NaN, make sure there is a proper curve");
        }

        return result;
    }

    public static float Get(this AnimationCurve curve, float x, float xMax, float yMax, float yMin = 0, string debugID = "", float debugLogStep = 0)
    {
        if (debugID != "")
        {
            Debug.Log(debugID+" ==> ");
            Debug.Log("pX / pXMax = "+x+" / "+xMax);
            Debug.Log("pYMin / pYMax= "+yMin+" / "+yMax);
            Debug.Log("Evaluate = "+curve.Evaluate(x/xMax));
            Debug.Log("Get = " + (yMin + (yMax - yMin) * curve.Evaluate(x / xMax)));
        }
		
        if (debugLogStep > 0)
        {
            for (float f = 0; f < 1; f += debugLogStep)
            {
                float temp = yMin + (yMax - yMin) * curve.Evaluate(f/xMax);
                Debug.Log(f+" => "+temp);
            }
        }
        // x/xMax is mapped through the curve onto yMin..yMax: x 5, xMax 10, curve(0.5) 0.5, yMin
        // 0, yMax 20 gives 10.
        return  yMin + (yMax - yMin) * curve.Evaluate(x / xMax);
    }
    #endregion

}
