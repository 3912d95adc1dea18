/*
 * Formats an objective row's amount as seconds, as a repeat count or as a grouped cash figure.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveItem : MonoBehaviour {

	public Text amountText;
	
	public void InitializeTimable(float seconds)
	{
		// Works in tenths. 7.26 becomes 73, whose last digit is the decimal, giving "7.3s". 0.4
		// becomes "4", whose empty whole part turns into "0", giving "0.4s".
		string roundVal = Mathf.Round( (seconds * 10) ).ToString();
		string wholeNumbers = roundVal.Substring(0, roundVal.Length - 1);
		wholeNumbers = wholeNumbers.Equals(string.Empty) ? "0" : wholeNumbers;
		roundVal = wholeNumbers + "." + roundVal[roundVal.Length-1];
		amountText.text = roundVal + "s";
	}
	
	public void InitializeRepeatable(float times)
	{
		amountText.text = "x" + times;
	}
	
	public void InitializeMoney(float amount)
	{
		amountText.text = string.Format("{0:n0}", amount);
	}
}
