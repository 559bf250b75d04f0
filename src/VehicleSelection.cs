/*
 * Runs a vehicle selection screen. Arrow buttons pick a car by switching which child of a
 * container is active. Play is allowed only for cars flagged as owned in PlayerPrefs, and buying
 * or upgrading is paid from a shared "TotalEarning" balance. The index in selectedCar is the
 * shared state: the arrows set it, and every purchase and upgrade method builds its PlayerPrefs
 * keys from it, such as "car"+index, "Lvl…"+index and "price…"+index. Buying goes through a
 * dialog: G0 or BuyDailog locks the buyDisable buttons and shows a dialog, and BuyYes or BuyNo
 * unlocks them. Leaving the screen shows the loading panel and loads a scene after a two-second
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VehicleSelection : MonoBehaviour {

	/// <summary>
	/// Found by child position. Child 0 holds four rows in the order engine, nitro, handling, speed
	/// (children 0 to 3). Each row has its level text at child 0 and its price text at child 1.
	/// </summary>
	public Transform upgradePanal;
	public Text youHave;
	public Text price;
	public Transform left;
	public Transform right;
	/// <summary>
	/// The shown car is whichever child is active. Both arrow methods scan for the first active
	/// child, so only one child should be active at a time.
	/// </summary>
	public Transform cars;
	/// <summary>
	/// Indexed by selectedCar, so its child order must match the order of cars for an upgrade to
	/// reach the shown vehicle.
	/// </summary>
	public Transform Upgradecars;
	public Material tireMat;
	public AudioClip upgrade;
	public AudioClip error;

	public Transform buyDailog;
	public Transform noMoneyDailog;
	/// <summary>
	/// Each entry needs a Button component. They are made non-interactable while a buy dialog is
	/// open.
	/// </summary>
	public Transform[] buyDisable;
	public Transform lockImage;
	
	public Transform loading;
	
	/// <summary>
	/// Starts at 0 and changes only through rightButton and LeftButton. For index 0, or any index
	/// above 7, none of the price branches in G0 and BuyDailog match.
	/// </summary>
	private int selectedCar;
	private bool bodyFlag = true;
	private bool diskFlag = true;
	/// <summary>
	/// True while the upgrade panel is closed. Upgrade flips it on every call.
	/// </summary>
	private bool upgradeFlag = true;
	
	void Start () {
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run shows "$0".
		youHave.text = "$" + PlayerPrefs.GetInt("TotalEarning").ToString();
		GoogleAnalytics.instance.LogScreen("Vehicle Selection");
	}
	
	/// <summary>
	/// GetKeyDown fires only on the frame the key goes down, so a held key starts one LoadMain
	/// coroutine.
	/// </summary>
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadMain());
		}
	}

	/// <summary>
	/// Toggles the upgrade panel. The arrows stay hidden while it is open, so selectedCar cannot
	/// change under the panel. Opening activates the panel before playing "specs". Closing only
	/// plays "specsBack" and leaves the object active.
	/// </summary>
	public void Upgrade(){
		left.gameObject.SetActive(false);
		right.gameObject.SetActive(false);
		if(upgradeFlag){
			upgradeFlag = false;
			upgradePanal.gameObject.SetActive(true);
			upgradePanal.GetComponent<Animation>().Play("specs");
		}else{
			upgradeFlag = true;
			upgradePanal.GetComponent<Animation>().Play("specsBack");
			left.gameObject.SetActive(true);
			right.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Does nothing when child 2 is active. Otherwise it moves from the first active child i to
	/// child i+1. For example, with child 1 active, child 2 is shown, selectedCar becomes 2 and the
	/// right button is disabled, which keeps the arrows within indices 0 to 2. Moving right always
	/// leaves an index of at least 1, so the left button is re-enabled.
	/// </summary>
	public void rightButton(){
		if(cars.GetChild(2).gameObject.activeInHierarchy){
		
		}else{
			left.GetComponent<Button>().interactable = true;
			for(int i = 0; i<cars.childCount; i++){
				if(cars.GetChild(i).gameObject.activeInHierarchy){
					cars.GetChild(i).gameObject.SetActive(false);
					cars.GetChild(i+1).gameObject.SetActive(true);
					selectedCar = i+1;
					if(selectedCar == 2){
						right.GetComponent<Button>().interactable = false;
					}
					break;
				}
			}
		}
		
	}
	
	public void LeftButton(){
		// This guard keeps i-1 from reaching -1 in the loop below.
		if(cars.GetChild(0).gameObject.activeInHierarchy){
		
		}else{
			right.GetComponent<Button>().interactable = true;
			for(int i = 0; i<cars.childCount; i++){
				if(cars.GetChild(i).gameObject.activeInHierarchy){
					cars.GetChild(i).gameObject.SetActive(false);
					cars.GetChild(i-1).gameObject.SetActive(true);
					selectedCar = i-1;
					// Reaching index 0 disables the left arrow, mirroring how rightButton disables
					// the right arrow at index 2.
					if(selectedCar == 0){
						left.GetComponent<Button>().interactable = false;
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// An owned car (flag 1) is saved and its level loaded. Otherwise a dialog opens, chosen by a
	/// fixed price per index: 1 is 10000, 2 and 4 are 15000, 3 is 12000, 5 is 18000, 6 is 22000 and
	/// 7 is 28000. For example, index 2 with a balance of 14000 opens noMoneyDailog, and with 15000
	/// it opens buyDailog.
	/// </summary>
	public void G0(){
		if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 1){
			PlayerPrefs.SetInt("selectedcar",selectedCar);
			// The same index is written under two keys; GameController reads "selectedcar".
			PlayerPrefs.SetInt("Vehicle",selectedCar);
			// The loading panel is shown first so it stays visible through the coroutine's
			// two-second wait.
			loading.gameObject.SetActive(true);
			StartCoroutine(LoadLevel());
		}else{
			// Locking these buttons keeps the player in the dialog until BuyYes or BuyNo unlocks
			// them.
			for(int i = 0; i<buyDisable.Length; i++){
				buyDisable[i].gameObject.GetComponent<Button>().interactable = false;
			}
			
			// The panel is hidden outright, with no "specsBack" animation, and upgradeFlag keeps
			// its current value.
			upgradePanal.gameObject.SetActive(false);
			if(selectedCar == 1){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 10000){
				
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 2){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 15000){
				
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 3){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 12000){
					
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 4){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 15000){
					
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 5){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 18000){
				
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 6){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 22000){
					
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 7){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 28000){
					
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			
		}
	}
	
	/// <summary>
	/// A purchase needs three checks to pass in order: the car is owned, its engine level is not
	/// 10, and the balance covers the stored price. Any failed check only plays the error sound. On
	/// success the price is taken, the stored price rises by 1000 and the level rises by 1. For
	/// example, at level 3 with a price of 4000 and a balance of 9000, the balance becomes 5000,
	/// the price 5000 and the level 4.
	/// </summary>
	public void EngineUpgrade(){
		
		if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 1){
			if(PlayerPrefs.GetInt("LvlEngine"+selectedCar.ToString()) != 10){
				if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("priceEngine"+selectedCar.ToString())){
					
					// The drive force is raised on the scene component. PlayerPrefs here stores
					// only the level and price, not the force.
					Upgradecars.GetChild(selectedCar).GetComponent<EVP.VehicleController>().maxDriveForce += 500;
					
					PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-PlayerPrefs.GetInt("priceEngine"+selectedCar.ToString()));
					PlayerPrefs.SetInt("priceEngine"+selectedCar.ToString(),PlayerPrefs.GetInt("priceEngine"+selectedCar.ToString())+1000);
					PlayerPrefs.SetInt("LvlEngine"+selectedCar.ToString(),PlayerPrefs.GetInt("LvlEngine"+selectedCar.ToString())+1);
					upgradePanal.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = "Lvl "+PlayerPrefs.GetInt("LvlEngine"+selectedCar.ToString()).ToString();
					// At level 10 the price label reads "Max", since further calls stop at the
					// level check.
					if(PlayerPrefs.GetInt("LvlEngine"+selectedCar.ToString())==10){
						upgradePanal.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "Max";
					}else{
						upgradePanal.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "$"+PlayerPrefs.GetInt("priceEngine"+selectedCar.ToString()).ToString();
					}
					youHave.text = "$"+PlayerPrefs.GetInt("TotalEarning").ToString();
					GetComponent<AudioSource>().PlayOneShot(upgrade);
				}else{
					GetComponent<AudioSource>().PlayOneShot(error);
				}
			}else{
				GetComponent<AudioSource>().PlayOneShot(error);
			}
		}else{
			GetComponent<AudioSource>().PlayOneShot(error);
		}
		
	}
	
	/// <summary>
	/// Same three checks and price steps as EngineUpgrade, but it uses the nitro keys and row 1 of
	/// the panel. It adds 1 to maxVelocity on the vehicle's VehicleNitro.
	/// </summary>
	public void NitroUpgrade(){
		
		if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 1){
			if(PlayerPrefs.GetInt("LvlNitro"+selectedCar.ToString())!=10){
				if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("priceNitro"+selectedCar.ToString())){
					
					Upgradecars.GetChild(selectedCar).GetComponent<VehicleNitro>().maxVelocity ++;
					
					PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-PlayerPrefs.GetInt("priceNitro"+selectedCar.ToString()));
					PlayerPrefs.SetInt("priceNitro"+selectedCar.ToString(),PlayerPrefs.GetInt("priceNitro"+selectedCar.ToString())+1000);
					PlayerPrefs.SetInt("LvlNitro"+selectedCar.ToString(),PlayerPrefs.GetInt("LvlNitro"+selectedCar.ToString())+1);
					upgradePanal.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "Lvl "+PlayerPrefs.GetInt("LvlNitro"+selectedCar.ToString()).ToString();
					if(PlayerPrefs.GetInt("LvlNitro"+selectedCar.ToString())==10){
						upgradePanal.GetChild(0).GetChild(1).GetChild(1).GetComponent<Text>().text = "Max";
					}else{
						upgradePanal.GetChild(0).GetChild(1).GetChild(1).GetComponent<Text>().text = "$"+PlayerPrefs.GetInt("priceNitro"+selectedCar.ToString()).ToString();
					}
					youHave.text = "$"+PlayerPrefs.GetInt("TotalEarning").ToString();
					
					GetComponent<AudioSource>().PlayOneShot(upgrade);
				}else{
					GetComponent<AudioSource>().PlayOneShot(error);
				}
			}else{
				GetComponent<AudioSource>().PlayOneShot(error);
			}
		}else{
			GetComponent<AudioSource>().PlayOneShot(error);
		}
	}
	
	/// <summary>
	/// Same checks and price steps on the handling keys and row 2. Only PlayerPrefs and the labels
	/// change; no vehicle component is touched here.
	/// </summary>
	public void HandlingUpgrade(){
		
		if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 1){
			if(PlayerPrefs.GetInt("LvlHandle"+selectedCar.ToString()) != 10){
				if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("priceHandle"+selectedCar.ToString())){
					
					PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-PlayerPrefs.GetInt("priceHandle"+selectedCar.ToString()));
					PlayerPrefs.SetInt("priceHandle"+selectedCar.ToString(),PlayerPrefs.GetInt("priceHandle"+selectedCar.ToString())+1000);
					PlayerPrefs.SetInt("LvlHandle"+selectedCar.ToString(),PlayerPrefs.GetInt("LvlHandle"+selectedCar.ToString())+1);
					upgradePanal.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "Lvl "+PlayerPrefs.GetInt("LvlHandle"+selectedCar.ToString()).ToString();
					if(PlayerPrefs.GetInt("LvlHandle"+selectedCar.ToString())==10){
						upgradePanal.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>().text = "Max";
					}else{
						upgradePanal.GetChild(0).GetChild(2).GetChild(1).GetComponent<Text>().text = "$"+PlayerPrefs.GetInt("priceHandle"+selectedCar.ToString()).ToString();
					}
					youHave.text = "$"+PlayerPrefs.GetInt("TotalEarning").ToString();
					
					GetComponent<AudioSource>().PlayOneShot(upgrade);
				}else{
					GetComponent<AudioSource>().PlayOneShot(error);
				}
			}else{
				GetComponent<AudioSource>().PlayOneShot(error);
			}
		}else{
			GetComponent<AudioSource>().PlayOneShot(error);
		}
	}
	
	/// <summary>
	/// Same pattern on the speed keys and row 3. It adds 1 to maxSpeedForward on the vehicle's
	/// controller.
	/// </summary>
	public void SpeedUpgrade(){
		
		if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 1){
			if(PlayerPrefs.GetInt("LvlSpeed"+selectedCar.ToString())!= 10){
				if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("priceSpeed"+selectedCar.ToString())){
				
					Upgradecars.GetChild(selectedCar).GetComponent<EVP.VehicleController>().maxSpeedForward++;
					
					PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-PlayerPrefs.GetInt("priceSpeed"+selectedCar.ToString()));
					PlayerPrefs.SetInt("priceSpeed"+selectedCar.ToString(),PlayerPrefs.GetInt("priceSpeed"+selectedCar.ToString())+1000);
					PlayerPrefs.SetInt("LvlSpeed"+selectedCar.ToString(),PlayerPrefs.GetInt("LvlSpeed"+selectedCar.ToString())+1);
					upgradePanal.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "Lvl "+PlayerPrefs.GetInt("LvlSpeed"+selectedCar.ToString()).ToString();
					if(PlayerPrefs.GetInt("LvlSpeed"+selectedCar.ToString())==10){
						upgradePanal.GetChild(0).GetChild(3).GetChild(1).GetComponent<Text>().text = "Max";
					}else{
						upgradePanal.GetChild(0).GetChild(3).GetChild(1).GetComponent<Text>().text = "$"+PlayerPrefs.GetInt("priceSpeed"+selectedCar.ToString()).ToString();
					}
					youHave.text = "$"+PlayerPrefs.GetInt("TotalEarning").ToString();
					
					GetComponent<AudioSource>().PlayOneShot(upgrade);
				}else{
					GetComponent<AudioSource>().PlayOneShot(error);
				}
			}else{
				GetComponent<AudioSource>().PlayOneShot(error);
			}
		}else{
			GetComponent<AudioSource>().PlayOneShot(error);
		}
	}
	
	/// <summary>
	/// Chooses a dialog the same way as G0's not-owned branch, but without G0's ownership test
	/// first. An owned car fails the "car"+index == 0 condition and gets noMoneyDailog.
	/// </summary>
	public void BuyDailog(){
		for(int i = 0; i<buyDisable.Length; i++){
				buyDisable[i].gameObject.GetComponent<Button>().interactable = false;
			}
			
			upgradePanal.gameObject.SetActive(false);
			if(selectedCar == 1){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 10000){
				
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 2){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 15000){
				
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 3){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 12000){
					
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 4){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 15000){
					
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 5){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 18000){
				
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 6){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 22000){
					
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			if(selectedCar == 7){
				if(PlayerPrefs.GetInt("car"+selectedCar.ToString()) == 0 && PlayerPrefs.GetInt("TotalEarning") >= 28000){
					
					buyDailog.gameObject.SetActive(true);
					
				}else{
					noMoneyDailog.gameObject.SetActive(true);
				}
			}
			
	}
	
	/// <summary>
	/// Deducts the fixed price for selectedCar and sets its "car" flag to 1 without checking the
	/// balance again. It counts on buyDailog having opened only when the balance was at least that
	/// price.
	/// </summary>
	public void BuyYes(){
		
		if(selectedCar == 1){
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-10000);
			PlayerPrefs.SetInt("car1",1);
		}
		if(selectedCar == 2){
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-15000);
			PlayerPrefs.SetInt("car2",1);
		}
		if(selectedCar == 3){
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-12000);
			PlayerPrefs.SetInt("car3",1);
		}
		if(selectedCar == 4){
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-15000);
			PlayerPrefs.SetInt("car4",1);
		}
		if(selectedCar == 5){
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-18000);
			PlayerPrefs.SetInt("car5",1);
		}
		if(selectedCar == 6){
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-22000);
			PlayerPrefs.SetInt("car6",1);
		}
		if(selectedCar == 7){
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning")-28000);
			PlayerPrefs.SetInt("car7",1);
		}
		
		// The lock image, dialog and price label are updated for the now-owned car, and the
		// buttons and arrows are restored as in BuyNo.
		lockImage.gameObject.SetActive(false);
		
		buyDailog.gameObject.SetActive(false);
		
		youHave.text = "$"+PlayerPrefs.GetInt("TotalEarning").ToString();
		price.text = "Owned";
		for(int i = 0; i<buyDisable.Length; i++){
				buyDisable[i].gameObject.GetComponent<Button>().interactable = true;
		}
		left.gameObject.SetActive(true);
		right.gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// Both dialogs are closed because either one may be the one open.
	/// </summary>
	public void BuyNo(){
		buyDailog.gameObject.SetActive(false);
		noMoneyDailog.gameObject.SetActive(false);
		for(int i = 0; i<buyDisable.Length; i++){
				buyDisable[i].gameObject.GetComponent<Button>().interactable = true;
		}
		left.gameObject.SetActive(true);
		right.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Deactivates a banner found by name, waits two seconds, then loads the "Level1" scene by
	/// name.
	/// </summary>
	IEnumerator LoadLevel(){
		GameObject.Find("ZenmerexGames_banner").SetActive(false);
		yield return new WaitForSeconds(2);
		Application.LoadLevel("Level1");
	}
	/// <summary>
	/// Same sequence as LoadLevel, but it loads the "Main" scene. Update starts it when Escape is
	/// pressed.
	/// </summary>
	IEnumerator LoadMain(){
		GameObject.Find("ZenmerexGames_banner").SetActive(false);
		yield return new WaitForSeconds(2);
		Application.LoadLevel("Main");
	}
}
