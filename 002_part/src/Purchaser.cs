/*
 * Sets up Unity IAP with five products, three consumables and two non-consumables, and turns
 * completed purchases into game rewards. Start initializes the store once, and OnInitialized keeps
 * the controller and extension provider in static fields. The BuyInAp methods start a purchase
 * through BuyProductID. The store answers with ProcessPurchase, which grants gems or a shop
 * upgrade, or with OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using UnityEngine.Purchasing;


public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Set in Awake to the most recently woken instance.
	/// </summary>
	public static Purchaser instance;

	/// <summary>
	/// Static, so the store connection survives when another Purchaser is created, and its Start
	/// then skips initialization.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	
	public static string productInAP1 = "com.brivavia.pd.gems01";
	public static string productInAP2 = "com.brivavia.pd.gems02";
	public static string productInAP3 = "com.brivavia.pd.gems03";
	public static string productInAP4 = "com.brivavia.pd.doublegold";
	public static string productInAP5 = "com.brivavia.pd.doublespeed";


	void Awake()
	{
		instance = this;	
	}


    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Initialization is asynchronous: the store reports back through OnInitialized or
    /// OnInitializeFailed. Until then IsInitialized is false and purchases are refused.
    /// </summary>
    public void InitializePurchasing() 
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(productInAP1, ProductType.Consumable);
		builder.AddProduct(productInAP2, ProductType.Consumable);
		builder.AddProduct(productInAP3, ProductType.Consumable);
		builder.AddProduct(productInAP4, ProductType.NonConsumable);
		builder.AddProduct(productInAP5, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


	/// <summary>
	/// Each wrapper takes no arguments, so it can be bound directly to a UI event.
	/// </summary>
	public void BuyInAp01() {BuyProductID(productInAP1);}
	public void BuyInAp02() {BuyProductID(productInAP2);}
	public void BuyInAp03() {BuyProductID(productInAP3);}
	public void BuyInAp04() {BuyProductID(productInAP4);}
	public void BuyInAp05() {BuyProductID(productInAP5);}

	
	
    /// <summary>
    /// The product must be known to the store and available for purchase; otherwise only a log line
    /// is written. The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Gem packs are scaled by Globals.saleKoef and truncated: with saleKoef 1.5 the first pack
    /// gives 540 gems. Each grant is saved at once.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		if (String.Equals(args.purchasedProduct.definition.id, productInAP1, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Helpers.rewards.RewardedWithGems((int) (360f * Globals.saleKoef), true);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, productInAP2, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Helpers.rewards.RewardedWithGems((int) (2000f * Globals.saleKoef), true);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, productInAP3, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Helpers.rewards.RewardedWithGems((int) (10000f * Globals.saleKoef), true);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, productInAP4, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Helpers.shop.BuyDoubleGoldFromDungs();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, productInAP5, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			Helpers.shop.BuyDoubleAutoTapSpeed();
		}

        // Complete is returned for every product ID, matched or not, so the store treats the
        // transaction as finished.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific ID, not the product definition's own ID.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
