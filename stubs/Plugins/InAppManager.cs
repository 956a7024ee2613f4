// Stands in for the game's in-app purchase front, over Android Native billing.
public static class InAppManager {
	public static string GetSkuByID(int costumeId) {
		return "costume_" + costumeId;
	}

	public static void buyItem(string sku) {
		AndroidInAppPurchaseManager.Purchase(sku);
	}
}
