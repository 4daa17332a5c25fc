/*
 * Logs a message for a fulfilled product ID; only one ID is recognized.
 */
namespace UnityEngine.Purchasing {
    public class DemoInventory : MonoBehaviour {
        public void Fulfill (string productId) {
            switch (productId) {
                case "100.gold.coins":
                    Debug.Log("You Got Money!");
                    break;
                // Every other ID, null included, falls here and is logged in quotes.
                default:
                    Debug.Log (string.Format("Unrecognized productId \"{0}\"", productId));
                    break;
            }
        }
    }
}
