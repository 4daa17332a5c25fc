/*
 * Holds one shop offer: its goods, quantity, price, currency, optional chest and sale display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSlot : MonoBehaviour
{
	public GoodsForPurchase goods;
	public int quantity;
	public float price;
	public ShopCurrency currency;
	public Chest chest;
	public GameObject saleBanner;
	public Text saleText;
}
