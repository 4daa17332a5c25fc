/*
 * Shows short popup messages one at a time. ShowMessage builds the text and queues it with its
 * quantity, and if nothing is showing it calls GoShow, which colours the background by the
 * quantity's sign and asks MenuMove to animate. MessageShowingFinished then either takes the next
 * queued message or hides the background and marks the popup ready again. The two queues are
 * always filled and emptied together, so their entries stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoMessage : MonoBehaviour
{
	
	// Zaznam sprave
	[System.Serializable]
	public class MessageType
	{
		public Sprite image;
		public string text;
	}
	
	public MessageType messageTypeGold;
	public MessageType messageTypeGems;
	public MessageType messageTypeChest;
	public MessageType messageTypeChestOpen;
	public MessageType messageTypePower;
	public MessageType messageTypeQuest;
	
	public MessageType notEnoughGold;
	public MessageType notEnoughGems;
	public MessageType notEnoughChestSlots;

	public MessageType buyDoubleGold;
	public MessageType buyDoubleAutoTapSpeed;
	
	public Color plusColor = Color.green;
	public Color minusColor = Color.red;

	//Komponenty
	public RawImage background;
	public Text messageText;
	
	//Priprava sprav
	private MenuMove menuMoveScript;
	/// <summary>
	/// True while no message is animating; otherwise new messages only wait in the queues.
	/// </summary>
	private bool ready = true;
	/// <summary>
	/// 15 is only the starting capacity; the queue grows if more messages arrive.
	/// </summary>
	private Queue quantitiesQueue = new Queue(15);
	private Queue textsQueue = new Queue(15);
	
	void Start()
	{
		menuMoveScript = GetComponent<MenuMove>();
		background.gameObject.SetActive(false);
	}
	
	public void ShowMessage(MessageType _messageType, Chest _chest, Quest _quest, int _quantity)
	{
		quantitiesQueue.Enqueue(_quantity);
		textsQueue.Enqueue(GetMessageText(_messageType, _chest, _quest, _quantity));
		
		if (ready == true)
		{
			GoShow();
		}
	}
	
	private void GoShow()
	{
		ready = false;
		
		int quantity = (int)quantitiesQueue.Dequeue();
		messageText.text = (string)textsQueue.Dequeue();
		
		// Zero counts as a gain, so messages sent with quantity 0 get plusColor.
		if (quantity >= 0)
		{
			background.color = plusColor;
		}
		else
		{
			background.color = minusColor;
		}
		
		background.gameObject.SetActive(true);
		menuMoveScript.GoBoth(MessageShowingFinished);
	}

	public void MessageShowingFinished()
	{
		// Znovu mozem prijat spravu
		if (textsQueue.Count == 0)
		{
			ready = true;
			background.gameObject.SetActive(false);
		}
		else
		{
			GoShow();
		}
	}
	
	/// <summary>
	/// The type is matched by reference against the configured fields, so only those exact
	/// instances get the chest or quest wording; the quest branch needs a non-null quest. A
	/// positive quantity gets an explicit plus sign, and 0 leaves just the type's text.
	/// </summary>
	protected string GetMessageText(MessageType messageType, Chest chest, Quest quest, int quantity)
	{
		string messageText = string.Empty;
			
		if ((messageType == messageTypeChest || messageType == messageTypeChestOpen) && chest != null)
		{
			messageText = chest.chestName;
		}
		else if (messageType == messageTypeQuest)
		{
			if (quest.finished == true)
			{
				messageText = "Quest accomplished";
			}
			else
			{
				messageText = "Quest progress: " + quest.quantityAccomplished.ToString() + "/" + quest.quantity.ToString();
			}
		}
		else if (quantity != 0)
		{
			if (quantity > 0)
			{
				messageText = messageType.text + ": +" + Helpers.NumberToString(quantity);
			}
			else
			{
				messageText = messageType.text + ": " + Helpers.NumberToString(quantity);
			}
		}
		else
		{
			messageText = messageType.text;
		}
		
		return messageText;
	}
	
	/// <summary>
	/// Any currency other than gold or gems falls back to the gold message, and both lookups read
	/// through Helpers.infoMessage rather than this instance.
	/// </summary>
	public MessageType MessageForCurrency(ShopCurrency currency)
	{
		switch (currency)
		{
			case ShopCurrency.gold:
				return Helpers.infoMessage.messageTypeGold;

			case ShopCurrency.gems:
				return Helpers.infoMessage.messageTypeGems;

			default:
				return Helpers.infoMessage.messageTypeGold;
		}
	}
	
	public MessageType NotEnoughMessageForCurrency(ShopCurrency currency)
	{
		switch (currency)
		{
			case ShopCurrency.gold:
				return Helpers.infoMessage.notEnoughGold;

			case ShopCurrency.gems:
				return Helpers.infoMessage.notEnoughGems;

			default:
				return Helpers.infoMessage.notEnoughGold;
		}
	}
}
