// A plain stand-in for the billing service that PayCenter hands a payment to: there is no billing
// here, so it answers unpaid. Only a test's own call may set it to answer paid.
using UnityEngine;

public static class Billing
{
	static bool answersPaid;

	// For tests only: what the next payments answer.
	public static void AnswerPaid(bool paid)
	{
		answersPaid = paid;
	}

	public static bool Pay(string itemID, int price, string name)
	{
		Debug.Log("billing: " + name + " (" + itemID + ") " + price + (answersPaid ? " paid" : " unpaid"));
		return answersPaid;
	}
}
