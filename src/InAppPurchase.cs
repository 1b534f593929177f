using UnityEngine;

/// <summary>
/// The ad-removal purchase, on the spInApp panel: a paid answer from the store is kept as "Admob#"
/// under "Admob", which hides the buy buttons and the ads.
/// </summary>
public class InAppPurchase : MonoBehaviour
{
	public static InAppPurchase instance;

	void Start ()
	{
		instance = this;
	}

	public void OnPurchaseClicked ()
	{
		PlayerController.isBuy = true;
		SpringPanel spInApp = GetComponent<SpringPanel> ();
		spInApp.transform.localPosition = new Vector3 (1000, 0, -101);
		spInApp.enabled = true;
		spInApp.target = new Vector3 (0, 0, -101);
		AppStore.Purchase ("Admob", OnPurchased);
	}

	void OnPurchased (bool paid)
	{
		if (paid)
			PlayerPrefs.SetString ("Admob", "Admob#");
	}
}
