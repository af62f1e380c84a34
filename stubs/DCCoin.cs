// A plain stand-in for the DataEye analytics SDK's DCCoin: it logs what it would report.
using UnityEngine;

public class DCCoin
{
	public static void setCoinNum(long total, string coinType)
	{
		Debug.Log("DCCoin.setCoinNum: " + total + " " + coinType);
	}
}
