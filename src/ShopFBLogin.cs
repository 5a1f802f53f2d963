using UnityEngine;
using Facebook.MiniJSON;

// SHOP - this script hides the panel when logged into Facebook as no more funds are needed for logged in users.
public class ShopFBLogin : MonoBehaviour {
	
	/// <summary>
	/// Grid that lays out the shop panels; it must be repositioned after a child is hidden or a gap
	/// stays.
	/// </summary>
	private UIGrid ShopGrid;

	void Awake()
	{
		// Needs an object named "ShopGrid" with a UIGrid in the scene at load, or this throws.
		ShopGrid = GameObject.Find("ShopGrid").GetComponent<UIGrid>();
	}
	void Update(){
		
		// Runs every frame until the login flag appears; the activeSelf check keeps the hide and
		// reposition to a single pass.
		if (PlayerPrefs.HasKey("FBloginBefore") && gameObject.activeSelf)
		{
			gameObject.SetActive(false);
            // Reposition after hiding so the remaining shop items close up.
            ShopGrid.Reposition();
		}
		
	}
	
}
