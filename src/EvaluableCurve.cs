/*
 * Scales both axes of an AnimationCurve. For example, with an X unit of 10 and a Y unit of 5, x=4
 * evaluates the curve at 0.4 and multiplies the result by 5.
 */
using System;
using UnityEngine;

[Serializable]
public class EvaluableCurve 
{
    [SerializeField]
    public AnimationCurve animationCurve;
    public float XWhatGraphValue_1_EqualsTo = 1;
    public float YWhatGraphValue_1_EqualsTo = 1;

	public EvaluableCurve()
	{

	}

    public float GetYValue (float x)
    {
       return YWhatGraphValue_1_EqualsTo * animationCurve.Evaluate(x / XWhatGraphValue_1_EqualsTo);
    }
	

}
