/*
 * Passes purchase and restore requests on to IAPPlugin so UI events can call them.
 */
using UnityEngine;

public class MyIAP : MonoBehaviour
{
	public void MyBuyProduct(string prod)
	{
		IAPPlugin.BuyProduct(prod);
	}

	public void Restore()
	{
		IAPPlugin.RestorePurchases();
	}
}
