/*
 * Runs a vehicle selection screen. Each frame it casts a ray from HudCamera through the mouse
 * position, and on a left click it passes the hit collider to handlers that match it by object
 * reference, tag or name. The chosen vehicle, disk, colour and neon live in fields and are copied
 * into PlayerPrefs. PlayerPrefs also holds the earnings total, the per-vehicle unlock flags
 * "Vehicle1" to "Vehicle6", and the upgrade costs, levels and stats keyed by vehicle number (index
 * + 1). The PlayerPrefs key "check" gates the main handlers, while the dialog buttons always
 * respond. Update also recomputes the lock state, refreshes the earnings and upgrade texts, and
 * grows the spec bars.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// PlayOneShot is called through the audio shortcut, so this GameObject needs an AudioSource for
/// the purchase, error and capture sounds.
/// </summary>
public class VehicleSelection : MonoBehaviour {
	/// <summary>
	/// Its ControlScript receives the chosen vehicle object in its vehicles array, at the selected
	/// index, when the choice is confirmed.
	/// </summary>
	public	Transform	globalcontrol;
	/// <summary>
	/// Set to rotation 0 when a vehicle is picked, and turned to 180 degrees by waitAndChange on
	/// its third tick.
	/// </summary>
	public	Transform	followMe;
	/// <summary>
	/// upgrade plays after a successful purchase; error plays when earnings are too low or the
	/// level is already 10.
	/// </summary>
	public	AudioClip	upgrade,error;
	/// <summary>
	/// hideSpecs and showSpecs are swapped in and out of view, and SpecsAnimationObject plays the
	/// clip that matches the click.
	/// </summary>
	public	Transform	hideSpecs,showSpecs,SpecsAnimationObject;
	/// <summary>
	/// Update reads children 0 to 3 and scales only their x axis, so at least four children are
	/// required.
	/// </summary>
	public	Transform	SpecsBars;

	
	/// <summary>
	/// One material shared by the wheels. Its colour is set on disk clicks and read back at confirm
	/// time to work out the stored disk index.
	/// </summary>
	public	Material wheelmaterial;
	/// <summary>
	/// Indexed by selectedVehicle, so it needs an entry for every index a ShowCar click can set (0
	/// to 5).
	/// </summary>
	public  Material[] carmaterial;
	/// <summary>
	/// Matched to List entries by GameObject name, not by index.
	/// </summary>
	public  Transform[] dumycars;
	/// <summary>
	/// Four tab children, each with a highlight child 0, for the car, disk, colour and neon tabs in
	/// that order.
	/// </summary>
	public  Transform _FooterDetail;
	/// <summary>
	/// _CarFooterDetail needs a child for each vehicle index. The disk, colour and neon footers are
	/// compared against their children 0 to 5.
	/// </summary>
	public 	Transform _CarFooterDetail,_CarDisksFooterDetail,_CarColorsFooterDetail,_CarNeonsFooterDetail;
	public	Transform	NeonUnderCars;
	public  Transform wheel_Color_To_Be_Changed;
	/// <summary>
	/// Holds two children that are toggled as a pair to show the capture switch state.
	/// </summary>
	public	Transform	switchtocapture;
	/// <summary>
	/// Prompt shown by showUnlockme when the picked vehicle is affordable and not yet unlocked;
	/// hidden again when the unlock is accepted.
	/// </summary>
	public	GameObject unlockmee;
	/// <summary>
	/// Activated just before each two-second wait that ends in a scene load.
	/// </summary>
	public	GameObject	loading;
	public	AudioClip	adio,selectbuttonaudio,audiounlockbuttonyes;
	/// <summary>
	/// Both rays are built from this camera, so the buttons must have colliders that lie under it.
	/// </summary>
	public Camera HudCamera;
	
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject backButton;
	/// <summary>
	/// Its collider is disabled once a choice is confirmed, so no second select click is handled.
	/// </summary>
	public GameObject selectButton;
	public GameObject totalEarningTxt;
	/// <summary>
	/// Child 0 is a TextMesh that setLocks fills with the price text of a locked vehicle.
	/// </summary>
	public GameObject lockedImage;
	
	/// <summary>
	/// Shown with its animations when select is pressed on a locked vehicle that cannot be unlocked
	/// now.
	/// </summary>
	public GameObject cashDialog;
	public GameObject cashDialogButton;
	
	/// <summary>
	/// Shown when select is pressed on a locked vehicle that is affordable. Its yes and no children
	/// are handled in dialogButtonFunctions.
	/// </summary>
	public GameObject unlockDialog;
	public GameObject unlockDialogYesButton;
	public GameObject unlockDialogNoButton;
	
	/// <summary>
	/// Rewritten every frame by setLocks and read by buttonFunctionsDown on the next click.
	/// </summary>
	bool isLocked = false;
	
	/// <summary>
	/// Vehicle objects indexed by selectedVehicle. setGameObjectActive touches the first four
	/// entries, so the array needs at least four.
	/// </summary>
	public GameObject[] List;
	/// <summary>
	/// count is only advanced by waitAndChange. selectedNeon starts at 1 and is overwritten on each
	/// ShowNeon click.
	/// </summary>
	public int selectedVehicle = 0, selectedDisk = 0, selectedColor = 0, selectedNeon = 1,count;

	/// <summary>
	/// Ray and hit for the main buttons, used only while "check" is 0.
	/// </summary>
	RaycastHit hit;
	Ray myRay;
	
	/// <summary>
	/// A second ray through the same screen point, used for dialog buttons with no gate.
	/// </summary>
	RaycastHit hit2;
	Ray myRay2;
	
	/// <summary>
	/// True while child 0 of switchtocapture is shown; each click on the switch flips it.
	/// </summary>
	bool captureOff =true;

	
	/// <summary>
	/// Four TextMesh slots, in engine, nitrous, fire, armour order, refreshed each frame for
	/// vehicles 0 to 3.
	/// </summary>
	public Transform[] price;
	public Transform[] level;
	/// <summary>
	/// Unlock prices for indices 1 to 5 (Vehicle2Price belongs to index 1, and so on).
	/// showUnlockme, showDialogs and unlockFunction compare them with the earnings total.
	/// </summary>
	public int Vehicle2Price=7500;
	public int Vehicle3Price=15000;
	public int Vehicle4Price=20000;
	public int Vehicle5Price=7500;
	public int Vehicle6Price=8500;

	
	void Start()
	{
		// Opens the gate so the main buttons respond as soon as the scene starts.
		PlayerPrefs.SetInt("check",0);
		unlockmee.SetActive(false);
		isLocked = false;
		// Update replaces this text on the first frame with its own "$ " format.
		totalEarningTxt.transform.GetComponent<TextMesh>().text =  "   " + PlayerPrefs.GetInt("TotalEarning") + "";
		// Half transparency marks the first car entry as current, which matches selectedVehicle 0.
		_CarFooterDetail.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
		// With this flag at 1, setLocks never marks vehicle 0 as locked.
		PlayerPrefs.SetInt("Vehicle1",1);
		
		// Bars start at 0.1 on x so Update can grow them toward the targets for vehicle 0.
		for(int i = 0  ;i < SpecsBars.childCount ; i++)
		{
			SpecsBars.GetChild(i).localScale = new Vector3(0.1f,1,1);
		}
	}
	
	/// <summary>
	/// Driven by InvokeRepeating with a 0.3 s delay and a 1 s interval. After a pick at t=0 it runs
	/// at 0.3, 1.3 and 2.3 s; the third call turns followMe, sets the follow distance to 7 and
	/// stops the repeat.
	/// </summary>
	void waitAndChange()
	{
		count++;
		if(count >=3)
		{
			followMe.rotation = Quaternion.Euler(0,180,0);
			PlayerPrefs.SetFloat("distanceFollow",7);
			count =0 ;
			// CancelInvoke with no argument stops every pending Invoke on this behaviour, which
			// includes this repeat.
			CancelInvoke();
		}
	}
	void Update ()
	{
		// GetKey stays true while the key is held, so each held frame starts another loadMain;
		// each of them loads "Main" after two seconds.
		if(Input.GetKey(KeyCode.Escape))
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(loadMain());
		}
		// While "check" is not 0, only the unguarded dialog ray below reacts to clicks.
		if(PlayerPrefs.GetInt("check")==0)
		{
			myRay = HudCamera.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(myRay,out hit))
			{
				// Only the frame in which the button goes down counts, so holding the button fires
				// the handlers once.
				if(Input.GetMouseButtonDown(0))
				{
					// buttonFunctions runs first, so a car pick changes selectedVehicle before
					// buttonFunctionsDown looks at the select button. isLocked still holds the
					// value setLocks computed in the previous frame.
					buttonFunctions(hit);
					buttonFunctionsDown(hit);
				}
			}
		}
			
		// Not behind the "check" gate, so the dialog buttons can still be clicked after the gate
		// is closed.
		myRay2 = HudCamera.ScreenPointToRay(Input.mousePosition);
		if(Physics.Raycast(myRay2,out hit2))
		{
			if(Input.GetMouseButtonDown(0))
			{
				dialogButtonFunctions(hit2);
			}
		}
		
		setLeftRightButtons(selectedVehicle,0,(List.Length -1));
		// Recomputed every frame, so the lock image and isLocked follow selectedVehicle and the
		// unlock flags, including right after a purchase.
		setLocks();
		totalEarningTxt.transform.GetComponent<TextMesh>().text =  "$ " + PlayerPrefs.GetInt("TotalEarning") + "";
		
		// Each branch grows a bar by 0.5 × deltaTime per frame while its x is at or below the
		// target. It stops at the first frame past the target; for example, 0.1 to 0.4 takes about
		// 0.6 s. Picking a car resets the bars to 0.1, so they grow again.
		if(selectedVehicle == 0)
		{
			if(SpecsBars.GetChild(0).transform.localScale.x <= 0.4f)
				SpecsBars.GetChild(0).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(1).transform.localScale.x <= 0.5f)
				SpecsBars.GetChild(1).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(2).transform.localScale.x <= 0.3f)
				SpecsBars.GetChild(2).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(3).transform.localScale.x <= 0.5f)
				SpecsBars.GetChild(3).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			
			// Keys use the vehicle number index + 1. GetInt returns 0 for a key that was never
			// written, so such prices and levels show as 0.
			price[0].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("EngineCost1").ToString();
			price[1].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("NitrousCost1").ToString();
			price[2].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("FireCost1").ToString();
			price[3].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("ArmourCost1").ToString();
			
			level[0].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelEngine1").ToString();
			level[1].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelNitrous1").ToString();
			level[2].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelFire1").ToString();
			level[3].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelArmour1").ToString();
			
			// Level 10 is the cap that the purchase code checks with "< 10", so a capped stat
			// shows "Max" instead of its next price.
			if(PlayerPrefs.GetInt("LevelEngine1") == 10)
				price[0].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelNitrous1") == 10)
				price[1].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelFire1") == 10)
				price[2].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelArmour1") == 10)
				price[3].GetComponent<TextMesh>().text = "Max";
		}
		else if(selectedVehicle == 1)
		{
			// Same pattern for vehicle 1, with its own bar targets and keys ending in 2.
			if(SpecsBars.GetChild(0).transform.localScale.x <= 0.5f)
				SpecsBars.GetChild(0).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(1).transform.localScale.x <= 0.4f)
				SpecsBars.GetChild(1).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(2).transform.localScale.x <= 0.6f)
				SpecsBars.GetChild(2).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(3).transform.localScale.x <= 0.3f)
				SpecsBars.GetChild(3).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			
			price[0].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("EngineCost2").ToString();
			price[1].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("NitrousCost2").ToString();
			price[2].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("FireCost2").ToString();
			price[3].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("ArmourCost2").ToString();
			
			level[0].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelEngine2").ToString();
			level[1].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelNitrous2").ToString();
			level[2].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelFire2").ToString();
			level[3].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelArmour2").ToString();
			
			if(PlayerPrefs.GetInt("LevelEngine2") == 10)
				price[0].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelNitrous2") == 10)
				price[1].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelFire2") == 10)
				price[2].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelArmour2") == 10)
				price[3].GetComponent<TextMesh>().text = "Max";
			
		}
		else if(selectedVehicle == 2)
		{
			// Vehicle 2 targets; the bar limits and keys ending in 3 follow the same rules as
			// above.
			if(SpecsBars.GetChild(0).transform.localScale.x <= 0.6f)
				SpecsBars.GetChild(0).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(1).transform.localScale.x <= 0.8f)
				SpecsBars.GetChild(1).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(2).transform.localScale.x <= 0.9f)
				SpecsBars.GetChild(2).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(3).transform.localScale.x <= 1f)
				SpecsBars.GetChild(3).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			
			price[0].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("EngineCost3").ToString();
			price[1].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("NitrousCost3").ToString();
			price[2].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("FireCost3").ToString();
			price[3].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("ArmourCost3").ToString();
			
			level[0].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelEngine3").ToString();
			level[1].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelNitrous3").ToString();
			level[2].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelFire3").ToString();
			level[3].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelArmour3").ToString();
			
			if(PlayerPrefs.GetInt("LevelEngine3") == 10)
				price[0].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelNitrous3") == 10)
				price[1].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelFire3") == 10)
				price[2].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelArmour3") == 10)
				price[3].GetComponent<TextMesh>().text = "Max";
			
		}
		else if(selectedVehicle == 3)
		{
			
			// Vehicle 3 targets, using keys ending in 4; this is the last index with upgrade
			// texts.
			if(SpecsBars.GetChild(0).transform.localScale.x <= 0.8f)
				SpecsBars.GetChild(0).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(1).transform.localScale.x <= 1f)
				SpecsBars.GetChild(1).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(2).transform.localScale.x <= 0.6f)
				SpecsBars.GetChild(2).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(3).transform.localScale.x <= 1f)
				SpecsBars.GetChild(3).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			
			price[0].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("EngineCost4").ToString();
			price[1].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("NitrousCost4").ToString();
			price[2].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("FireCost4").ToString();
			price[3].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("ArmourCost4").ToString();
			
			level[0].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelEngine4").ToString();
			level[1].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelNitrous4").ToString();
			level[2].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelFire4").ToString();
			level[3].GetComponent<TextMesh>().text = PlayerPrefs.GetInt("LevelArmour4").ToString();
			
			if(PlayerPrefs.GetInt("LevelEngine4") == 10)
				price[0].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelNitrous4") == 10)
				price[1].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelFire4") == 10)
				price[2].GetComponent<TextMesh>().text = "Max";
			if(PlayerPrefs.GetInt("LevelArmour4") == 10)
				price[3].GetComponent<TextMesh>().text = "Max";
		}
		else if(selectedVehicle == 4)
		{
			
			// Vehicles 4 and 5 only grow bars. The price and level texts keep whatever was last
			// written for another vehicle.
			if(SpecsBars.GetChild(0).transform.localScale.x <= 1f)
				SpecsBars.GetChild(0).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(1).transform.localScale.x <= 1.2f)
				SpecsBars.GetChild(1).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(2).transform.localScale.x <= 1.3f)
				SpecsBars.GetChild(2).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(3).transform.localScale.x <= 1.1f)
				SpecsBars.GetChild(3).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
		}
		else if(selectedVehicle == 5)
		{
			if(SpecsBars.GetChild(0).transform.localScale.x <= 1f)
				SpecsBars.GetChild(0).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(1).transform.localScale.x <= 1.1f)
				SpecsBars.GetChild(1).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(2).transform.localScale.x <= 1.3f)
				SpecsBars.GetChild(2).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
			if(SpecsBars.GetChild(3).transform.localScale.x <= 1f)
				SpecsBars.GetChild(3).localScale+= new Vector3((0.1f * Time.deltaTime)* 5,0,0);
		}
	}
	
	/// <summary>
	/// Handles only the select button. A locked vehicle opens a dialog; an unlocked one saves the
	/// choice and starts the two-second move to "LevelSelection".
	/// </summary>
	void buttonFunctionsDown(RaycastHit mhit)
	{
		
		if(mhit.collider.gameObject == selectButton.gameObject)
		{
			if(isLocked == true)
			{
				showDialogs();
			}
			else
			{
				
				// Disabling the collider stops the raycast from hitting the button again while the
				// load is pending.
				selectButton.collider.enabled = false;
				loading.SetActive(true);
				PlayerPrefs.SetInt("Vehicle",selectedVehicle);
				
				// Turns the material colour back into the index a colour click stores. Black
				// (index 5) matches none of the five checks, so the value saved at click time
				// stays.
				Color32 c = carmaterial[selectedVehicle].GetColor("_Color");
				if(c == Color.red)PlayerPrefs.SetInt("selectedColor",0);
				else if(c == Color.grey)PlayerPrefs.SetInt("selectedColor",1);
				else if(c == Color.blue)PlayerPrefs.SetInt("selectedColor",2);
				else if(c == Color.green)PlayerPrefs.SetInt("selectedColor",3);
				else if(c == Color.yellow)PlayerPrefs.SetInt("selectedColor",4);
				
				// Same mapping for the wheel material. The white disk (index 5) matches none, so
				// its click-time value is kept.
				Color32 d = wheelmaterial.GetColor("_Color");
				if(d == Color.red)PlayerPrefs.SetInt("selectedDisk",0);
				else if(d == Color.grey)PlayerPrefs.SetInt("selectedDisk",1);
				else if(d == Color.blue)PlayerPrefs.SetInt("selectedDisk",2);
				else if(d == Color.green)PlayerPrefs.SetInt("selectedDisk",3);
				else if(d == Color.yellow)PlayerPrefs.SetInt("selectedDisk",4);
				
				List[selectedVehicle].SetActive(true);
				
				// The ControlScript entry at the selected index is set to the same object from
				// List.
				globalcontrol.GetComponent<ControlScript>().vehicles[selectedVehicle] =  List[selectedVehicle];
				// Started by name, so StopCoroutine with the same string can find it.
				StartCoroutine("loadLevelSelection");
			}
		}
	}
	
	IEnumerator loadLevelSelection()
	{
		// The two-second wait leaves the loading object on screen before the scene changes.
		yield return new WaitForSeconds(2);
		Application.LoadLevel("LevelSelection");
		StopCoroutine("loadLevelSelection");
	}
	
	/// <summary>
	/// The tag and name checks are separate ifs, so one click can trigger several groups if a
	/// collider matches more than one.
	/// </summary>
	void buttonFunctions(RaycastHit mhit)
	{	
		// Flips which of the switch's two children is visible and mirrors that in captureOff.
		if(mhit.collider.gameObject == switchtocapture.gameObject)
		{
			if(captureOff == true)
			{
				switchtocapture.GetChild(0).gameObject.SetActive(false);
				switchtocapture.GetChild(1).gameObject.SetActive(true);
				captureOff = false;
			}
			else
			{
				switchtocapture.GetChild(0).gameObject.SetActive(true);
				switchtocapture.GetChild(1).gameObject.SetActive(false);
				captureOff = true;
			}
		}
		if(mhit.collider.gameObject == selectButton.gameObject)
		{
		
		}
		if(mhit.collider.gameObject == leftButton.gameObject)
		{
			
		}
		// Each tab branch first hides every highlight and makes every tab transparent, then shows
		// only its own tab (0 car, 1 disk, 2 colour, 3 neon).
		if(mhit.collider.tag == "ClickCar")
		{
			for(int i=0;i<_FooterDetail.childCount;i++)
			{
				_FooterDetail.GetChild(i).GetChild(0).gameObject.SetActive(false);
				_FooterDetail.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
			}
			_FooterDetail.GetChild(0).GetChild(0).gameObject.SetActive(true);
			_FooterDetail.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		}
		else if(mhit.collider.tag == "ClickDisk")
		{
			for(int i=0;i<_FooterDetail.childCount;i++)
			{
				_FooterDetail.GetChild(i).GetChild(0).gameObject.SetActive(false);
				_FooterDetail.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
			}
			_FooterDetail.GetChild(1).GetChild(0).gameObject.SetActive(true);
			_FooterDetail.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		}
		else if(mhit.collider.tag == "ClickColor")
		{
			for(int i=0;i<_FooterDetail.childCount;i++)
			{
				_FooterDetail.GetChild(i).GetChild(0).gameObject.SetActive(false);
				_FooterDetail.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
			}
			_FooterDetail.GetChild(2).GetChild(0).gameObject.SetActive(true);
			_FooterDetail.GetChild(2).GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		}
		else if(mhit.collider.tag == "ClickNeon")
		{
			for(int i=0;i<_FooterDetail.childCount;i++)
			{
				_FooterDetail.GetChild(i).GetChild(0).gameObject.SetActive(false);
				_FooterDetail.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
			}
			_FooterDetail.GetChild(3).GetChild(0).gameObject.SetActive(true);
			_FooterDetail.GetChild(3).GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		}
		
		// SelectCar1 to SelectCar6 map to indices 0 to 5. Each pick cancels the running camera
		// sequence, resets count, faces followMe forward, sets the distance to 22.3 and starts a
		// new waitAndChange repeat.
		if(mhit.collider.tag == "ShowCar")
		{
			if(mhit.collider.name == "SelectCar1")
			{
				CancelInvoke();
				count = 0;
				followMe.rotation = Quaternion.Euler(0,0,0);
				PlayerPrefs.SetFloat("distanceFollow",22.3f);
				InvokeRepeating("waitAndChange",0.3f,1);
				selectedVehicle =0;
			}
			else if(mhit.collider.name == "SelectCar2")
			{
				CancelInvoke();
				count = 0;
				followMe.rotation = Quaternion.Euler(0,0,0);
				PlayerPrefs.SetFloat("distanceFollow",22.3f);
				InvokeRepeating("waitAndChange",0.3f,1);
				selectedVehicle =1;
			}
			else if(mhit.collider.name == "SelectCar3")
			{
				CancelInvoke();
				count = 0;
				followMe.rotation = Quaternion.Euler(0,0,0);
				PlayerPrefs.SetFloat("distanceFollow",22.3f);
				InvokeRepeating("waitAndChange",0.3f,1);
				selectedVehicle =2;
			}
			else if(mhit.collider.name == "SelectCar4")
			{
				CancelInvoke();
				count = 0;
				followMe.rotation = Quaternion.Euler(0,0,0);
				PlayerPrefs.SetFloat("distanceFollow",22.3f);
				InvokeRepeating("waitAndChange",0.3f,1);
				selectedVehicle =3;
			}
			else if(mhit.collider.name == "SelectCar5")
			{
				CancelInvoke();
				count = 0;
				followMe.rotation = Quaternion.Euler(0,0,0);
				PlayerPrefs.SetFloat("distanceFollow",22.3f);
				InvokeRepeating("waitAndChange",0.3f,1);
				selectedVehicle =4;
			}
			else if(mhit.collider.name == "SelectCar6")
			{
				CancelInvoke();
				count = 0;
				followMe.rotation = Quaternion.Euler(0,0,0);
				PlayerPrefs.SetFloat("distanceFollow",22.3f);
				InvokeRepeating("waitAndChange",0.3f,1);
				selectedVehicle =5;
			}
			
			// Resetting the bars lets Update grow them from 0.1 toward the new vehicle's targets.
			for(int i = 0  ;i < SpecsBars.childCount ; i++)
			{
				SpecsBars.GetChild(i).localScale = new Vector3(0.1f,1,1);
			}
			
			// All car entries go opaque, then the picked one goes half transparent to mark it.
			for(int i=0;i<_CarFooterDetail.childCount;i++)
			{
				_CarFooterDetail.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
			}
			_CarFooterDetail.GetChild(selectedVehicle).GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
			
			
			// All preview cars and all List entries are hidden first, so only the pick's objects
			// are turned on below.
			for(int i=0;i<dumycars.Length;i++)
			{
				dumycars[i].gameObject.SetActive(false);
			}	
			setAllGameObjectFalse(List);
			setGameObjectActive(List,selectedVehicle);
			// Run after the vehicle change so the unlock prompt reflects the new index.
			showUnlockme();
			
			// Every preview car whose name equals the picked List entry's name is shown, so
			// duplicate names would all appear.
			for(int i=0;i<dumycars.Length;i++)
			{
				if(dumycars[i].name == List[selectedVehicle].name)
				{
					dumycars[i].gameObject.SetActive(true);
				}
			}	
		}
		// Disk children 0 to 5 set the shared wheel colour. A ShowDisk collider that is none of
		// them leaves selectedDisk unchanged but still saves it.
		if(mhit.collider.tag == "ShowDisk")
		{
			{
				if(mhit.collider.gameObject == _CarDisksFooterDetail.GetChild(0).gameObject)
				{
					wheelmaterial.SetColor("_Color", Color.red);
					selectedDisk = 0;
				}
				else if (mhit.collider.gameObject == _CarDisksFooterDetail.GetChild(1).gameObject)
				{
					wheelmaterial.SetColor("_Color", Color.gray);
					selectedDisk = 1;
				}
				else if (mhit.collider.gameObject == _CarDisksFooterDetail.GetChild(2).gameObject)
				{
					wheelmaterial.SetColor("_Color", Color.blue);
					selectedDisk = 2;
				}
				else if (mhit.collider.gameObject == _CarDisksFooterDetail.GetChild(3).gameObject)
				{
					wheelmaterial.SetColor("_Color", Color.green);
					selectedDisk = 3;
				}
				else if (mhit.collider.gameObject == _CarDisksFooterDetail.GetChild(4).gameObject)
				{ 
					wheelmaterial.SetColor("_Color",Color.yellow);
					selectedDisk = 4;
				}
				else if (mhit.collider.gameObject == _CarDisksFooterDetail.GetChild(5).gameObject)
				{
					// Material.color sets "_Color". This Color32 is white with an alpha byte of 1.
					wheelmaterial.color = new Color32(255,255,255,1);    
					selectedDisk = 5;
				}
				PlayerPrefs.SetInt("selectedDisk",selectedDisk);	
			}
		}
		
		// Colours only the selected vehicle's material, so each vehicle keeps its own colour
		// between picks.
		if(mhit.collider.tag == "ShowColor")
		{
			if(mhit.collider.gameObject == _CarColorsFooterDetail.GetChild(0).gameObject)
			{
				carmaterial[selectedVehicle].SetColor("_Color", Color.red);
				selectedColor = 0;
			}
			else if (mhit.collider.gameObject == _CarColorsFooterDetail.GetChild(1).gameObject)
			{
				carmaterial[selectedVehicle].SetColor("_Color",  Color.gray);
				selectedColor = 1;
			}
			else if (mhit.collider.gameObject == _CarColorsFooterDetail.GetChild(2).gameObject)
			{
				carmaterial[selectedVehicle].SetColor("_Color",Color.blue);
				selectedColor = 2;
			}
			else if (mhit.collider.gameObject == _CarColorsFooterDetail.GetChild(3).gameObject)
			{
				carmaterial[selectedVehicle].SetColor("_Color",Color.green);
				selectedColor = 3;
			}
			else if (mhit.collider.gameObject == _CarColorsFooterDetail.GetChild(4).gameObject)
			{
				carmaterial[selectedVehicle].SetColor("_Color",Color.yellow);
				selectedColor = 4;
			}
			else if (mhit.collider.gameObject == _CarColorsFooterDetail.GetChild(5).gameObject)
			{
				carmaterial[selectedVehicle].SetColor("_Color",Color.black);
				selectedColor = 5;
			}
			PlayerPrefs.SetInt("selectedColor",selectedColor);
			
		}
		
		// Children 1 to 4 buy engine, nitrous, fire and armour upgrades for vehicles 0 to 3 when
		// that vehicle's unlock flag is 1. Vehicles 4 and 5 match no branch, so nothing is bought
		// and no sound plays. selectedNeon is set whatever the outcome.
		if(mhit.collider.tag == "ShowNeon")
		{
			if(mhit.collider.gameObject == _CarNeonsFooterDetail.GetChild(0).gameObject)
			{
				
				selectedNeon = 0;
			}
			else if (mhit.collider.gameObject == _CarNeonsFooterDetail.GetChild(1).gameObject)
			{
				// The flag key is built from index + 1, and the exact index picks the matching
				// cost and level keys.
				if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 0)
				{
					// A purchase needs earnings at least equal to the cost and a level below 10.
					// For example, with earnings 5000, cost 2000 and level 3, the result is
					// earnings 3000, cost 3000, level 4 and Engine1 raised by 3.
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("EngineCost1") && PlayerPrefs.GetInt("LevelEngine1") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("EngineCost1"));
						PlayerPrefs.SetInt("EngineCost1",PlayerPrefs.GetInt("EngineCost1") + 1000);
						PlayerPrefs.SetInt("LevelEngine1",PlayerPrefs.GetInt("LevelEngine1") + 1);
						PlayerPrefs.SetInt("Engine1",PlayerPrefs.GetInt("Engine1") + 3);
						// The new total from PlayerPrefs is pushed to the live vehicle's
						// VehicleParent, so the change applies without a reload.
						List[selectedVehicle].transform.GetComponent<VehicleParent>().maxDrive = PlayerPrefs.GetInt("Engine1");
						audio.PlayOneShot(upgrade);
					}
						else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 1)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("EngineCost2") && PlayerPrefs.GetInt("LevelEngine2") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("EngineCost2"));
						PlayerPrefs.SetInt("EngineCost2",PlayerPrefs.GetInt("EngineCost2") + 1000);
						PlayerPrefs.SetInt("LevelEngine2",PlayerPrefs.GetInt("LevelEngine2") + 1);
						PlayerPrefs.SetInt("Engine2",PlayerPrefs.GetInt("Engine2") + 3);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().maxDrive = PlayerPrefs.GetInt("Engine2");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 2)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("EngineCost3") && PlayerPrefs.GetInt("LevelEngine3") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("EngineCost3"));
						PlayerPrefs.SetInt("EngineCost3",PlayerPrefs.GetInt("EngineCost3") + 1000);
						PlayerPrefs.SetInt("LevelEngine3",PlayerPrefs.GetInt("LevelEngine3") + 1);
						PlayerPrefs.SetInt("Engine3",PlayerPrefs.GetInt("Engine3") + 3);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().maxDrive = PlayerPrefs.GetInt("Engine3");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 3)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("EngineCost4") && PlayerPrefs.GetInt("LevelEngine4") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("EngineCost4"));
						PlayerPrefs.SetInt("EngineCost4",PlayerPrefs.GetInt("EngineCost4") + 1000);
						PlayerPrefs.SetInt("LevelEngine4",PlayerPrefs.GetInt("LevelEngine4") + 1);
						PlayerPrefs.SetInt("Engine4",PlayerPrefs.GetInt("Engine4") + 3);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().maxDrive = PlayerPrefs.GetInt("Engine4");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				
				
				selectedNeon = 1;
			}
			else if (mhit.collider.gameObject == _CarNeonsFooterDetail.GetChild(2).gameObject)
			{
				if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 0)
				{
					// Nitrous upgrades follow the same cost and level rules but add 5000 and write
					// VehicleParent.nitrous.
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("NitrousCost1") && PlayerPrefs.GetInt("LevelNitrous1") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("NitrousCost1"));
						PlayerPrefs.SetInt("NitrousCost1",PlayerPrefs.GetInt("NitrousCost1") + 1000);
						PlayerPrefs.SetInt("LevelNitrous1",PlayerPrefs.GetInt("LevelNitrous1") + 1);
						PlayerPrefs.SetInt("Nitrous1",PlayerPrefs.GetInt("Nitrous1") + 5000);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().nitrous = PlayerPrefs.GetInt("Nitrous1");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 1)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("NitrousCost2") && PlayerPrefs.GetInt("LevelNitrous2") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("NitrousCost2"));
						PlayerPrefs.SetInt("NitrousCost2",PlayerPrefs.GetInt("NitrousCost2") + 1000);
						PlayerPrefs.SetInt("LevelNitrous2",PlayerPrefs.GetInt("LevelNitrous2") + 1);
						PlayerPrefs.SetInt("Nitrous2",PlayerPrefs.GetInt("Nitrous2") + 5000);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().nitrous = PlayerPrefs.GetInt("Nitrous2");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 2)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("NitrousCost3") && PlayerPrefs.GetInt("LevelNitrous3") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("NitrousCost3"));
						PlayerPrefs.SetInt("NitrousCost3",PlayerPrefs.GetInt("NitrousCost3") + 1000);
						PlayerPrefs.SetInt("LevelNitrous3",PlayerPrefs.GetInt("LevelNitrous3") + 1);
						PlayerPrefs.SetInt("Nitrous3",PlayerPrefs.GetInt("Nitrous3") + 5000);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().nitrous = PlayerPrefs.GetInt("Nitrous3");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 3)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("NitrousCost4") && PlayerPrefs.GetInt("LevelNitrous4") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("NitrousCost4"));
						PlayerPrefs.SetInt("NitrousCost4",PlayerPrefs.GetInt("NitrousCost4") + 1000);
						PlayerPrefs.SetInt("LevelNitrous4",PlayerPrefs.GetInt("LevelNitrous4") + 1);
						PlayerPrefs.SetInt("Nitrous4",PlayerPrefs.GetInt("Nitrous4") + 5000);	
						List[selectedVehicle].transform.GetComponent<VehicleParent>().nitrous = PlayerPrefs.GetInt("Nitrous4");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				selectedNeon = 2;
			}
			else if (mhit.collider.gameObject == _CarNeonsFooterDetail.GetChild(3).gameObject)
			{
				if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 0)
				{
					// Fire upgrades add 1 per level and write VehicleParent.bulletDamge.
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("FireCost1") && PlayerPrefs.GetInt("LevelFire1") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("FireCost1"));
						PlayerPrefs.SetInt("FireCost1",PlayerPrefs.GetInt("FireCost1") + 1000);
						PlayerPrefs.SetInt("LevelFire1",PlayerPrefs.GetInt("LevelFire1") + 1);
						PlayerPrefs.SetInt("Fire1",PlayerPrefs.GetInt("Fire1") + 1);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().bulletDamge = PlayerPrefs.GetInt("Fire1");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 1)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("FireCost2") && PlayerPrefs.GetInt("LevelFire2") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("FireCost2"));
						PlayerPrefs.SetInt("FireCost2",PlayerPrefs.GetInt("FireCost2") + 1000);
						PlayerPrefs.SetInt("LevelFire2",PlayerPrefs.GetInt("LevelFire2") + 1);
						PlayerPrefs.SetInt("Fire2",PlayerPrefs.GetInt("Fire2") + 1);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().bulletDamge = PlayerPrefs.GetInt("Fire2");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 2)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("FireCost3") && PlayerPrefs.GetInt("LevelFire3") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("FireCost3"));
						PlayerPrefs.SetInt("FireCost3",PlayerPrefs.GetInt("FireCost3") + 1000);
						PlayerPrefs.SetInt("LevelFire3",PlayerPrefs.GetInt("LevelFire3") + 1);
						PlayerPrefs.SetInt("Fire3",PlayerPrefs.GetInt("Fire3") + 1);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().bulletDamge = PlayerPrefs.GetInt("Fire3");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 3)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("FireCost4") && PlayerPrefs.GetInt("LevelFire4") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("FireCost4"));
						PlayerPrefs.SetInt("FireCost4",PlayerPrefs.GetInt("FireCost4") + 1000);
						PlayerPrefs.SetInt("LevelFire4",PlayerPrefs.GetInt("LevelFire4") + 1);
						PlayerPrefs.SetInt("Fire4",PlayerPrefs.GetInt("Fire4") + 1);
						List[selectedVehicle].transform.GetComponent<VehicleParent>().bulletDamge = PlayerPrefs.GetInt("Fire4");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				selectedNeon = 3;
			}
			else if (mhit.collider.gameObject == _CarNeonsFooterDetail.GetChild(4).gameObject)
			{
				if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 0)
				{
					// Armour upgrades add 5 per level and write Damage.health on the vehicle
					// instead of VehicleParent.
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("ArmourCost1") && PlayerPrefs.GetInt("LevelArmour1") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("ArmourCost1"));
						PlayerPrefs.SetInt("ArmourCost1",PlayerPrefs.GetInt("ArmourCost1") + 1000);
						PlayerPrefs.SetInt("LevelArmour1",PlayerPrefs.GetInt("LevelArmour1") + 1);
						PlayerPrefs.SetInt("Armour1",PlayerPrefs.GetInt("Armour1") + 5);
						List[selectedVehicle].transform.GetComponent<Damage>().health = PlayerPrefs.GetInt("Armour1");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 1)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("ArmourCost2") && PlayerPrefs.GetInt("LevelArmour2") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("ArmourCost2"));
						PlayerPrefs.SetInt("ArmourCost2",PlayerPrefs.GetInt("ArmourCost2") + 1000);
						PlayerPrefs.SetInt("LevelArmour2",PlayerPrefs.GetInt("LevelArmour2") + 1);
						PlayerPrefs.SetInt("Armour2",PlayerPrefs.GetInt("Armour2") + 5);
						List[selectedVehicle].transform.GetComponent<Damage>().health = PlayerPrefs.GetInt("Armour2");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 2)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("ArmourCost3") && PlayerPrefs.GetInt("LevelArmour3") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("ArmourCost3"));
						PlayerPrefs.SetInt("ArmourCost3",PlayerPrefs.GetInt("ArmourCost3") + 1000);
						PlayerPrefs.SetInt("LevelArmour3",PlayerPrefs.GetInt("LevelArmour3") + 1);
						PlayerPrefs.SetInt("Armour3",PlayerPrefs.GetInt("Armour3") + 5);
						List[selectedVehicle].transform.GetComponent<Damage>().health = PlayerPrefs.GetInt("Armour3");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				else if(PlayerPrefs.GetInt("Vehicle" + (selectedVehicle + 1).ToString()) == 1 && selectedVehicle == 3)
				{
					if(PlayerPrefs.GetInt("TotalEarning") >= PlayerPrefs.GetInt("ArmourCost4") && PlayerPrefs.GetInt("LevelArmour4") < 10)
					{
						PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - PlayerPrefs.GetInt("ArmourCost4"));
						PlayerPrefs.SetInt("ArmourCost4",PlayerPrefs.GetInt("ArmourCost4") + 1000);
						PlayerPrefs.SetInt("LevelArmour4",PlayerPrefs.GetInt("LevelArmour4") + 1);
						PlayerPrefs.SetInt("Armour4",PlayerPrefs.GetInt("Armour4") + 5);
						List[selectedVehicle].transform.GetComponent<Damage>().health = PlayerPrefs.GetInt("Armour4");
						audio.PlayOneShot(upgrade);
					}
					else audio.PlayOneShot(error);
				}
				selectedNeon = 4;
			}
			else if (mhit.collider.gameObject == _CarNeonsFooterDetail.GetChild(5).gameObject)
			{
				selectedNeon = 5;
			}
			// Stored even when no footer child matched, in which case the previous value is
			// written again.
			PlayerPrefs.SetInt("selectedNeon",selectedNeon);
		}
		// Does the same as Escape: shows loading and returns to "Main" after two seconds.
		if(mhit.collider.name == "BACK-01")
		{
			loading.gameObject.SetActive(true);
			StartCoroutine(loadMain());
		}
		// The screenshot is taken only on Android, always to the same file name, so each capture
		// replaces the last. The sound plays on every platform.
		if(mhit.collider.name == "capture")
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				Application.CaptureScreenshot(Application.persistentDataPath + "/scr.png");
			}
			audio.PlayOneShot(adio);
		}
		// hideSpecs and showSpecs each play their own clip and swap which of the two toggles is
		// visible.
		if(mhit.collider.name == "hideSpecs")
		{
			SpecsAnimationObject.animation.Play("carSpecsAnimation");
			hideSpecs.gameObject.SetActive(false);
			showSpecs.gameObject.SetActive(true);
		}
		if(mhit.collider.name == "showSpecs")
		{
			SpecsAnimationObject.animation.Play("carSpecsAnimation 1");
			hideSpecs.gameObject.SetActive(true);
			showSpecs.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each dialog button sets "check" back to 0, which reopens the main buttons. The hit comes
	/// from the unguarded second ray.
	/// </summary>
	void dialogButtonFunctions(RaycastHit mhit)
	{
		//cash
		if(mhit.collider.gameObject == cashDialogButton.gameObject)
		{
			PlayerPrefs.SetInt("check",0);
			cashDialog.SetActive(false);
		}
		//unlock
		if(mhit.collider.gameObject == unlockDialogYesButton.gameObject)
		{
			PlayerPrefs.SetInt("check",0);
			unlockDialog.SetActive(false);
			unlockmee.SetActive(false);
			unlockFunction();
			// Update rewrites this text in the "$ " format on the next frame.
			totalEarningTxt.transform.GetComponent<TextMesh>().text = " " + PlayerPrefs.GetInt("TotalEarning") + " $";
		}
		if(mhit.collider.gameObject == unlockDialogNoButton.gameObject)
		{
			PlayerPrefs.SetInt("check",0);
			unlockDialog.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Waits two seconds so the loading object is seen, then loads the "Main" scene.
	/// </summary>
	IEnumerator loadMain()					
	{
		yield return new WaitForSeconds(2);
		Application.LoadLevel("Main");
	}
	
	void setLeftRightButtons(int number,int min,int max)			
	{
		if(number != min && number != max)
		{
		}
		if(number == min)
		{
		}
		if(number == max)
		{
		}
	}
	
	/// <summary>
	/// Indices 1 to 5 use the flag key index + 1. The prompt appears only if the vehicle is
	/// affordable and its flag is 0; otherwise it is hidden and the select sprite is made opaque
	/// again.
	/// </summary>
	void showUnlockme()				
	{
		
		if(selectedVehicle == 1 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle2Price && PlayerPrefs.GetInt("Vehicle2") == 0)
		{
			unlockmee.SetActive(true);
			// For indices 1 to 3 a fixed colour index is also written to "selectedColor" when the
			// prompt appears.
			PlayerPrefs.SetInt("selectedColor",4);
			selectButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		}
		else if(selectedVehicle == 2 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price && PlayerPrefs.GetInt("Vehicle3") == 0)
		{
			unlockmee.SetActive(true);
			PlayerPrefs.SetInt("selectedColor",1);
			selectButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		}
		else if(selectedVehicle == 3 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price && PlayerPrefs.GetInt("Vehicle4") == 0)
		{
			unlockmee.SetActive(true);
			PlayerPrefs.SetInt("selectedColor",3);
			selectButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		}
		else if(selectedVehicle == 4 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle5Price && PlayerPrefs.GetInt("Vehicle5") == 0)
		{
			unlockmee.SetActive(true);
			selectButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		}
		else if(selectedVehicle == 5 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle6Price && PlayerPrefs.GetInt("Vehicle6") == 0)
		{
			unlockmee.SetActive(true);
			selectButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		}
		else 
		{
			unlockmee.SetActive(false);
			selectButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		}
	}
	
	/// <summary>
	/// Uses the same conditions as showUnlockme. If they hold, the unlock dialog and its children 0
	/// to 2 play their animations; otherwise the cash dialog and its children 0 and 1 do. A locked
	/// vehicle 0 always ends in the cash dialog.
	/// </summary>
	void showDialogs()				
	{
	
		if(selectedVehicle == 1 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle2Price && PlayerPrefs.GetInt("Vehicle2") == 0)
		{
			unlockDialog.SetActive(true);
			unlockDialog.transform.animation.Play();
			unlockDialog.transform.GetChild(0).animation.Play();
			unlockDialog.transform.GetChild(1).animation.Play();
			unlockDialog.transform.GetChild(2).animation.Play();
		}
		else if(selectedVehicle == 2 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price && PlayerPrefs.GetInt("Vehicle3") == 0)
		{
			unlockDialog.SetActive(true);
			unlockDialog.transform.animation.Play();
			unlockDialog.transform.GetChild(0).animation.Play();
			unlockDialog.transform.GetChild(1).animation.Play();
			unlockDialog.transform.GetChild(2).animation.Play();
		}
		else if(selectedVehicle == 3 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price && PlayerPrefs.GetInt("Vehicle4") == 0)
		{
			unlockDialog.SetActive(true);
			unlockDialog.transform.animation.Play();
			unlockDialog.transform.GetChild(0).animation.Play();
			unlockDialog.transform.GetChild(1).animation.Play();
			unlockDialog.transform.GetChild(2).animation.Play();
		}
		else if(selectedVehicle == 4 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle5Price && PlayerPrefs.GetInt("Vehicle5") == 0)
		{
			unlockDialog.SetActive(true);
			unlockDialog.transform.animation.Play();
			unlockDialog.transform.GetChild(0).animation.Play();
			unlockDialog.transform.GetChild(1).animation.Play();
			unlockDialog.transform.GetChild(2).animation.Play();
		}
		else if(selectedVehicle == 5 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle6Price && PlayerPrefs.GetInt("Vehicle6") == 0)
		{
			unlockDialog.SetActive(true);
			unlockDialog.transform.animation.Play();
			unlockDialog.transform.GetChild(0).animation.Play();
			unlockDialog.transform.GetChild(1).animation.Play();
			unlockDialog.transform.GetChild(2).animation.Play();
		}
		else
		{
			cashDialog.SetActive(true);
			cashDialog.transform.animation.Play();
			cashDialog.transform.GetChild(0).animation.Play();
			cashDialog.transform.GetChild(1).animation.Play();
		}
	}
	
	/// <summary>
	/// Checks the price again before charging it. For example, with earnings 9000 at index 1,
	/// "Vehicle2" becomes 1 and earnings drop to 1500.
	/// </summary>
	void unlockFunction()			
	{
		if(selectedVehicle == 1 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle2Price)
		{
			PlayerPrefs.SetInt("Vehicle2" ,1);
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - Vehicle2Price);
			// setLocks replaces this value on the next Update and clears it, because the flag just
			// written is now 1.
			isLocked = true;
		}
		
		if(selectedVehicle == 2 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle3Price)
		{
			PlayerPrefs.SetInt("Vehicle3" ,1);
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - Vehicle3Price);
			isLocked = true;
		}
		
		if(selectedVehicle == 3 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle4Price)
		{
			PlayerPrefs.SetInt("Vehicle4" ,1);
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - Vehicle4Price);
			isLocked = true;
		}
		
		if(selectedVehicle == 4 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle5Price)
		{
			
			PlayerPrefs.SetInt("Vehicle5" ,1);
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - Vehicle5Price);
			isLocked = true;
		}
		
		if(selectedVehicle == 5 && PlayerPrefs.GetInt("TotalEarning") >= Vehicle6Price)
		{
			PlayerPrefs.SetInt("Vehicle6" ,1);
			PlayerPrefs.SetInt("TotalEarning",PlayerPrefs.GetInt("TotalEarning") - Vehicle6Price);
			isLocked = true;
		}
		
	}
	
	/// <summary>
	/// Starts from unlocked, then at most one branch matches the current index and shows the lock
	/// image with fixed text. For example, index 2 with "Vehicle3" at 0 shows "15000" and sets
	/// isLocked.
	/// </summary>
	void setLocks()
	{
		lockedImage.SetActive(false);
		isLocked = false;
		if(selectedVehicle == 0 && PlayerPrefs.GetInt("Vehicle1") == 0)
		{
			lockedImage.SetActive(true);
			lockedImage.transform.GetChild(0).GetComponent<TextMesh>().text = string.Empty;
			isLocked = true;
		}
		if(selectedVehicle == 1 && PlayerPrefs.GetInt("Vehicle2") == 0)
		{
			lockedImage.SetActive(true);
			lockedImage.transform.GetChild(0).GetComponent<TextMesh>().text = "7500";
			isLocked = true;
		}
		if(selectedVehicle == 2 && PlayerPrefs.GetInt("Vehicle3") == 0)
		{
			lockedImage.SetActive(true);
			lockedImage.transform.GetChild(0).GetComponent<TextMesh>().text = "15000";
			isLocked = true;
		}
		if(selectedVehicle == 3 && PlayerPrefs.GetInt("Vehicle4") == 0)
		{
			lockedImage.SetActive(true);
			lockedImage.transform.GetChild(0).GetComponent<TextMesh>().text = "20000";
			isLocked = true;
		}
		if(selectedVehicle == 4 && PlayerPrefs.GetInt("Vehicle5") == 0)
		{
			lockedImage.SetActive(true);
			lockedImage.transform.GetChild(0).GetComponent<TextMesh>().text = "7500";
			isLocked = true;
		}
		if(selectedVehicle == 5 && PlayerPrefs.GetInt("Vehicle6") == 0)
		{
			lockedImage.SetActive(true);
			lockedImage.transform.GetChild(0).GetComponent<TextMesh>().text = "8500";
			isLocked = true;
		}
	}
	
	
	/// <summary>
	/// Deactivates every entry of the given array.
	/// </summary>
	void setAllGameObjectFalse(GameObject[] mlist)
	{
		for(int i=0;i<mlist.Length;i++)
		{
			mlist[i].gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Deactivates a fixed four entries and then activates entry n, so the array must have at least
	/// four entries and n must be a valid index.
	/// </summary>
	void setGameObjectActive(GameObject[] mlist,int n)
	{
		for(int i=0;i<4;i++)
		{
			mlist[i].SetActive(false);
		}
		mlist[n].SetActive(true);
	}
}
