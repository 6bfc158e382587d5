using UnityEngine;
using System.Collections.Generic;
using Prime31;
using UnityEngine.UI;
using Firebase.Analytics;
public class InappPurchase : MonoBehaviour
{

	#if UNITY_ANDROID

    public string key;
    public string[] product_ids;
    public int[] coin_quantity;

    public static InappPurchase instance;


    public string error = "helloo";

    // Use this for initialization
    void Start()
    {
        try
        {
            error = "start";
            instance = this;
            GoogleIAB.init(key);
            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            DontDestroyOnLoad(this.gameObject);

            error = "last";
        }
        catch (System.Exception e)
        {
            error = "exception " + e.ToString();
        }
    }
    void billingSupportedEvent()
    {
        GoogleIAB.queryInventory(product_ids);
        error = "billing";
    }


    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        error = "succeed";
    }


    void queryInventoryFailedEvent(string error)
    {

        this.error = "failed " + error;
    }



    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        for (int i = 0; i < product_ids.Length; i++)
        {
            if (purchase.productId == product_ids[i])
            {
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + coin_quantity[i]);
                GoogleIAB.consumeProduct(purchase.productId);
                GameObject.Find("ctext").GetComponent<Text>().text = PlayerPrefs.GetInt("coin").ToString();
            }
        }


    }
    void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
    }
    public void purchaseProduct(int index)
    {
        FirebaseAnalytics.LogEvent("IAP_" + (index + 1), "IAP", 1);
        GoogleIAB.purchaseProduct(product_ids[index]);
    }


	#else
	public void purchaseProduct(int index)
	{
	}

	#endif

}
